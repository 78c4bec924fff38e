/*
 * Drives one character's clips, movement and hit reactions each physics step, and also offers
 * static helpers that play a clip on any GameObject by state and role. FixedUpdate reads the
 * object's yaw and x position to pick an action state and a movement state, then runs
 * AnimationLogic, CurrentAnimationState and CurrentMovementState in that order. OnTriggerEnter and
 * the coroutines change those same two states, and the static attack flag is shared by every
 * instance. Awake must cache the Animation component before Start picks the first clip, since both
 * the per-step code and the trigger handler use it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class AnimationController : MonoBehaviour
{
    private bool canClick = true; 
    /// <summary>
    /// Action for the current step; CurrentAnimationState plays or tracks its clip and falls back
    /// to stand once that clip has run long enough.
    /// </summary>
    private AnimatorState actionState;
    /// <summary>
    /// Clip whose playing time decides the fall-back to stand; FixedUpdate skips all per-step logic
    /// while it is null.
    /// </summary>
    private AnimationClip currentClip;
    /// <summary>
    /// Cached in Awake; the Animation overload of PlayAnimation also replaces it with whatever
    /// animation it is given.
    /// </summary>
    private Animation roleAnimation;
    /// <summary>
    /// Replaced in Start by the UIController on the UI camera's UIPanel child; FallBlood and the
    /// attack step write into it.
    /// </summary>
    private UIController uiControl = new UIController();
    private Vector3 targetTranslation;
    private Quaternion targetRotation;
    /// <summary>
    /// Set to 20 in Start; rotation requests use 15 times this value.
    /// </summary>
    private float speed;               
    /// <summary>
    /// Seconds from getAnimationLength for the current action, refreshed each step and used as the
    /// cross-fade time into stand.
    /// </summary>
    private float length;
    private RoleType roleType;
    public GameObject monster;

    /// <summary>
    /// Damage label prefab, loaded on the first hit and reused after that.
    /// </summary>
    private Object VlaueLabelObj;
    private GameObject ValueLabelGameObject;
    public enum MovementState { none, forward, back, rotate }
    /// <summary>
    /// The rotate value is one-shot: CurrentMovementState resets it to none after requesting the
    /// turn.
    /// </summary>
    private MovementState movementState;
    /// <summary>
    /// Cleared once x reaches -14 or after any trigger contact; while set, a yaw of 270 starts the
    /// walk back.
    /// </summary>
    private bool canMove = true;          
    /// <summary>
    /// While false, a yaw that rounds to 90 counts as the resting pose.
    /// </summary>
    private bool canRotate = true;      
    public MonsterType type;       
    public AnimatorState state;
    /// <summary>
    /// Set by a roll of about 3 in 100 in AnimationLogic; the next attacking contact grows the
    /// object and clears it.
    /// </summary>
    private bool isCtrl;
    
    /// <summary>
    /// Scale restored after the grow effect; Start overwrites this default with the monster's
    /// scale.
    /// </summary>
    private Vector3 localScale = new Vector3(0.12f,0.12f,0.12f);    
    public ParticleSystem attackEffect;
    public ParticleSystem sufferEffect;
    /// <summary>
    /// The play helpers index this array by position, e.g. 5 is attack01, 13 is stand and 14 is
    /// die, so reordering it changes which clip each state plays.
    /// </summary>
    public static string[] ANIMATION_NAMES = { "exploration", "grab", "failure", "victory", "walk",        
                                                   "attack01","attack02","attack03","attack04",
                                                    "idle", "pulling","drag","suffer","stand","die"};    
                  
    public static string[] roleNames = { "Hero", "Monster" };
  
    /// <summary>
    /// Index 0 is forward, 4 is up and 5 is down; the movement and rotation calls choose directions
    /// by these positions.
    /// </summary>
    public static Vector3[] translations = { Vector3.forward, Vector3.back, Vector3.left, Vector3.right, Vector3.up, Vector3.down };
 
    public static Vector3[] positions = { new Vector3(0,0,-14),new Vector3(0,0,11),
                                                  new Vector3(0,0,13.5f),new Vector3(0,0,-19.5f)};
    
    public int fallBlood;
    /// <summary>
    /// Static, so every AnimationController reads and writes the same flag; it decides whether a
    /// trigger contact starts an attack or a hit reaction.
    /// </summary>
    public static bool attack = false;                    
    private static bool isHit = false;                     
    /// <summary>
    /// Static, so it holds the last damage rolled by any instance.
    /// </summary>
    public static int blood = 0;
    /// <summary>
    /// Plays the clip mapped to state for the role with PlayMode.StopAll, which first stops every
    /// other clip on obj. States without a case for that role play nothing; obj needs an Animation
    /// component.
    /// </summary>
    public static void play(GameObject obj, AnimatorState state, RoleType roleType)      
    {     
        switch (roleType)
        {                  
            case RoleType.Hero:                     
                switch (state)          
                {
                    case AnimatorState.attack01:    
                        obj.animation.Play(ANIMATION_NAMES[5], PlayMode.StopAll);                  
                        break;
                    case AnimatorState.attack02:
                        obj.animation.Play(ANIMATION_NAMES[6], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack03:
                        obj.animation.Play(ANIMATION_NAMES[7], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack04:
                        obj.animation.Play(ANIMATION_NAMES[8], PlayMode.StopAll);
                        break;
                    case AnimatorState.stand:
                        obj.animation.Play(ANIMATION_NAMES[13], PlayMode.StopAll);                        
                        break; 
                    case AnimatorState.idle:
                        obj.animation.Play(ANIMATION_NAMES[9], PlayMode.StopAll);
                        break;
                    case AnimatorState.walk:
                        obj.animation.Play(ANIMATION_NAMES[4], PlayMode.StopAll);                        
                        break;         
                    case AnimatorState.pulling:
                        obj.animation.Play(ANIMATION_NAMES[10], PlayMode.StopAll);
                        break;
                    case AnimatorState.drag:
                        obj.animation.Play(ANIMATION_NAMES[11], PlayMode.StopAll);
                        break;
                    case AnimatorState.suffer:
                        obj.animation.Play(ANIMATION_NAMES[12], PlayMode.StopAll);
                        break; 
                    case AnimatorState.die:
                        obj.animation.Play(ANIMATION_NAMES[14], PlayMode.StopAll);
                        break;
                    default:
                        break;
                }
                break;

            // Monsters have their own state-to-index table; attack03, idle, pulling and drag have
            // no case here and play nothing.
            case RoleType.Monster:    
                switch (state)          
                {
                    case AnimatorState.stand:
                        obj.animation.Play(ANIMATION_NAMES[13], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack01:
                        obj.animation.Play(ANIMATION_NAMES[5], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack02:
                        obj.animation.Play(ANIMATION_NAMES[6], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack04:                      
                        obj.animation.Play(ANIMATION_NAMES[7], PlayMode.StopAll);
                        break;
                    case AnimatorState.suffer:                        
                        obj.animation.Play(ANIMATION_NAMES[8], PlayMode.StopAll);
                        break;
                    case AnimatorState.walk:                     
                        obj.animation.Play(ANIMATION_NAMES[4], PlayMode.StopAll);                      
                        break;
                    case AnimatorState.die:
                        obj.animation.Play(ANIMATION_NAMES[14], PlayMode.StopAll);
                        break;
                    default:
                        break;
                }  
                break;             
        }       
    }

    /// <summary>
    /// Maps each state and role to exactly the same clip as the overload above.
    /// </summary>
    public static void play(GameObject obj, AnimatorState state, RoleType roleType, string name)      
    {     
        switch (roleType)
        {                  
            case RoleType.Hero:                     
                switch (state)          
                {
                    case AnimatorState.attack01:                        
                        obj.animation.Play(ANIMATION_NAMES[5], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack02:
                        obj.animation.Play(ANIMATION_NAMES[6], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack03:     
                        obj.animation.Play(ANIMATION_NAMES[7], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack04:       
                        obj.animation.Play(ANIMATION_NAMES[8], PlayMode.StopAll);
                        break;
                    case AnimatorState.stand:       
                        obj.animation.Play(ANIMATION_NAMES[13], PlayMode.StopAll);                        
                        break; 
                    case AnimatorState.idle:       
                        obj.animation.Play(ANIMATION_NAMES[9], PlayMode.StopAll);
                        break;
                    case AnimatorState.walk:       
                        obj.animation.Play(ANIMATION_NAMES[4], PlayMode.StopAll);                        
                        break;         
                    case AnimatorState.pulling:       
                        obj.animation.Play(ANIMATION_NAMES[10], PlayMode.StopAll);
                        break;
                    case AnimatorState.drag:       
                        obj.animation.Play(ANIMATION_NAMES[11], PlayMode.StopAll);
                        break;
                    case AnimatorState.suffer:       
                        obj.animation.Play(ANIMATION_NAMES[12], PlayMode.StopAll);
                        break; 
                    case AnimatorState.die:       
                        obj.animation.Play(ANIMATION_NAMES[14], PlayMode.StopAll);
                        break;
                    default:
                        break;
                }
                break;

            case RoleType.Monster:    
                switch (state)          
                {
                    case AnimatorState.stand:   
                        obj.animation.Play(ANIMATION_NAMES[13], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack01:   
                        obj.animation.Play(ANIMATION_NAMES[5], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack02:   
                        obj.animation.Play(ANIMATION_NAMES[6], PlayMode.StopAll);
                        break;
                    case AnimatorState.attack04:                    
                        obj.animation.Play(ANIMATION_NAMES[7], PlayMode.StopAll);
                        break;
                    case AnimatorState.suffer:                        
                        obj.animation.Play(ANIMATION_NAMES[8], PlayMode.StopAll);                       
                        break;
                    case AnimatorState.walk:                      
                        obj.animation.Play(ANIMATION_NAMES[4], PlayMode.StopAll);                      
                        break;
                    case AnimatorState.die:                   
                        obj.animation.Play(ANIMATION_NAMES[14], PlayMode.StopAll);
                        break;
                    default:
                        break;
                }
                break;             
        }       
    }

    public static void play(GameObject obj, string animation)      
    {
        obj.animation.Play(animation);
    }

    public static void stop(GameObject obj, string name)      
    {
        obj.animation.Stop(name);
    }

    /// <summary>
    /// A speed of 0 freezes the named clip at its current time without stopping it; setting a
    /// positive speed later resumes it.
    /// </summary>
    public static void pause(GameObject obj, string name)      
    {
        obj.animation[name].speed = 0;
    }

    /// <summary>
    /// These four overloads put the same speed on every AnimationState of the animation; the
    /// one-argument versions always use 0.5.
    /// </summary>
    private void SetPlaySpeed(GameObject obj)      
    {
        foreach (AnimationState item in obj.animation)                
        {                   
            item.speed = 0.5f;
        }
    }

    private void SetPlaySpeed(Animation animation)      
    {
        foreach (AnimationState item in animation)                
        {                  
            item.speed = 0.5f;
        }
    }

    private void SetPlaySpeed(Animation animation,float speed)      
    {
        foreach (AnimationState item in animation)                
        {                 
            item.speed = speed;
        }
    }

    private void SetPlaySpeed(GameObject obj,float speed)      
    {
        foreach (AnimationState item in obj.animation)                
        {                    
            item.speed = speed;
        }
    }

    /// <summary>
    /// PlayAnimation has cases only for crossFade, play, completeOthers and playNow; playQueue and
    /// loop start nothing.
    /// </summary>
    enum PlayType
    {
        playQueue = 0,      
        play,            
        crossFade,          
        loop,              
        playNow,           
        completeOthers,    
    }

    /// <summary>
    /// The speed is set on obj, the object whose clip is played.
    /// </summary>
    private void PlayAnimation(GameObject obj,string name,PlayType playType,float length)
    {
        // Every clip on obj runs at half speed from here on, including clips started later, until
        // another speed is set.
        SetPlaySpeed(obj);
        switch (playType)
        {
            case PlayType.crossFade:
                // length is the fade time in seconds and is read only in this case.
                obj.animation.CrossFade(name, length);  
                break;
            case PlayType.play:
                obj.animation.Play(name,PlayMode.StopAll);
                break;
            case PlayType.completeOthers:
                // CompleteOthers waits for the clips already playing to finish, while PlayNow in
                // the next case starts at once.
                obj.animation.PlayQueued(name, QueueMode.CompleteOthers);
                break;
            case PlayType.playNow:
                obj.animation.PlayQueued(name, QueueMode.PlayNow);
                break;
            default:
                break;
        }
    }

    private void PlayAnimation(Animation animation , string name, PlayType playType, float length)
    {
        SetPlaySpeed(animation);
        // Stored so that AnimationStillPlaying checks this animation afterwards.
        roleAnimation = animation; 
        switch (playType)
        {
            case PlayType.crossFade:
                animation.CrossFade(name, length);
                break;
            case PlayType.play:
                animation.Play(name);
                animation.wrapMode = WrapMode.Once;
                break;
            case PlayType.completeOthers:
                animation.PlayQueued(name, QueueMode.CompleteOthers);
                break;
            case PlayType.playNow:
                animation.PlayQueued(name, QueueMode.PlayNow);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// True while the clip plays and has not finished its first pass, since normalizedTime reaches
    /// 1 at the end of one pass; it reads roleAnimation, so it depends on the last animation stored
    /// there.
    /// </summary>
    private bool AnimationStillPlaying(string name)
    {          
        return roleAnimation.IsPlaying(name) && roleAnimation[name].normalizedTime < 1;
    }

    /// <summary>
    /// Queues name with the given queue mode at normal speed, then sets the wrap mode on the whole
    /// component.
    /// </summary>
    private void PlayAnimationQueue(Animation animation , string name, WrapMode wrapeMode, QueueMode queueMode)
    {
        SetPlaySpeed(animation,1f);
        animation.PlayQueued(name, queueMode);
        animation.wrapMode = wrapeMode;
    }

    /// <summary>
    /// Fades into name over the default fade time, with every clip at normal speed.
    /// </summary>
    private void CorssFadeAnimation(Animation animation, string name,WrapMode mode)
    {
        SetPlaySpeed(animation,1f);
        animation.CrossFade(name);
        animation.wrapMode = mode;
    }

    /// <summary>
    /// Unlike the three-argument version, this one also halves the speed of every clip before the
    /// fade.
    /// </summary>
    private void CorssFadeAnimation(Animation animation, string name, WrapMode mode,float length)
    {
        SetPlaySpeed(animation,0.5f);
        animation.CrossFade(name, length);
        animation.wrapMode = mode;
    }

    /// <summary>
    /// Plays name at normal speed with Play's default mode, which stops clips in the same layer,
    /// then sets the wrap mode.
    /// </summary>
    private void PlayAnimation(Animation animation, string name, WrapMode mode)
    {
        SetPlaySpeed(animation,1.0f);
        animation.Play(name);
        animation.wrapMode = mode;
    }

    /// <summary>
    /// Runs one second after an egg battle starts: turns the walk from back to forward and sets
    /// attack, so the next trigger contact becomes an attack.
    /// </summary>
    IEnumerator waitForStartAtk(float time)               
    {
        yield return new WaitForSeconds(time);

        actionState = AnimatorState.walk;
        movementState = MovementState.forward;
        canMove = true;
        canRotate = true;
        attack = true;
    }  
 
    /// <summary>
    /// Acts once per setting of PetController.battleHasEgg, because it clears the flag before
    /// anything else.
    /// </summary>
    private void AnimationLogic()
    {
        if (PetController.battleHasEgg)
        {
            PetController.battleHasEgg = false;
            PlayEffect(attackEffect); 
            
            // The walk back set below lasts one second, until this coroutine switches it to
            // forward.
            StartCoroutine(waitForStartAtk(1));                 

            actionState = AnimatorState.walk;                      
            movementState = MovementState.back;
            canMove = true;                     
            canRotate = false;
            attack = false;        
            // Integer division gives 0 only for 0, 1 and 2 among non-negative rolls, so with rolls
            // spread over 0 to 100 about 3 in 100 set isCtrl.
            int random = Utils.random(0, 100);    
            if (random / 3 == 0)      
            {       
                isCtrl = true;                   
            }
            // battleProp is emptied right after the call.
            Utils.cpoyList(GlobalDataManager.heroProp, GlobalDataManager.battleProp);
            GlobalDataManager.battleProp.Clear();
        }          
    }
   
    /// <summary>
    /// Each case plays or tracks a clip and sets regularTime, an offset added to the clip length;
    /// once the clip's time passes length plus offset the action reverts to stand. With a 1 s clip
    /// that is 2.5 s for attack01, 2 s for walk, and 0.9 s for suffer or stand.
    /// </summary>
    private void CurrentAnimationState()
    {      
        float regularTime = 0f;
        switch (actionState)
        {
            case AnimatorState.suffer:             
                // The suffer clip is started in OnTriggerEnter; here it is only tracked, and
                // attack stays cleared while it runs.
                currentClip = roleAnimation["suffer"].clip;  
                regularTime = -0.1f;
                attack = false;
                break;
            case AnimatorState.stand:
                // length is the value FixedUpdate just took from getAnimationLength, 0.8 s for
                // stand, so the fade takes that long.
                CorssFadeAnimation(roleAnimation, "stand", WrapMode.Loop, length);
                currentClip = roleAnimation["stand"].clip;
                regularTime = -0.1f;
                break;
            case AnimatorState.walk:
                CorssFadeAnimation(roleAnimation, "walk", WrapMode.Loop);   
                currentClip = roleAnimation["walk"].clip;
                regularTime = 1.0f;
                break;
            // attack03 is the action OnTriggerEnter sets for an attack, but the attack01 clip is
            // what plays; the step also sets the UI finish flag and 0.5 s on
            // AMonsterControl.suferDelayed.
            case AnimatorState.attack03:                
                uiControl.finashAttack = true;
           
                PlayAnimation(roleAnimation, "attack01", WrapMode.Once);     
                currentClip = roleAnimation["attack01"].clip;
                regularTime = 1.5f;
                AMonsterControl.suferDelayed = 0.5f;
                
                break;
            // Other actions play nothing and keep the previous currentClip, so the check below
            // still measures that clip.
            default:
                break;
        }   
               
        // A time past length plus offset returns the action to stand for the next step.
        if (roleAnimation[currentClip.name].time  > (roleAnimation[currentClip.name].length + regularTime))
        {
            actionState = AnimatorState.stand;
            currentClip = roleAnimation["stand"].clip;
        }                        
    }

    /// <summary>
    /// Applies movementState through the Movement singleton and sets the shared attack flag; only
    /// forward movement leaves attack set.
    /// </summary>
    private void CurrentMovementState()
    {
        switch (movementState)
        {
            case MovementState.none:
                attack = false;
                break;
            case MovementState.back:   
                targetTranslation = translations[0];
                // Both back and forward pass translations[0] and speed; they differ only in the
                // attack flag they leave.
                Movement.getInstance().move(roleAnimation.gameObject,targetTranslation,speed);
                attack = false;
                break;
            case MovementState.forward:                       
                targetTranslation = translations[0];                    
                Movement.getInstance().move(roleAnimation.gameObject, targetTranslation, speed);
                attack = true;
                break;
            case MovementState.rotate:
                // Passes translations[4] and 15 times speed, 300 with the value from Start, then
                // drops to none and clears canRotate so the turn is requested once.
                Movement.getInstance().rotation(roleAnimation.gameObject, translations[4], speed * 15);
                movementState = MovementState.none;
                attack = false;
                canRotate = false;
                break;
        }
    }

    IEnumerator watiForRotate(float time)
    {
        yield return new WaitForSeconds(1);       
    }

    /// <summary>
    /// Fixed clip lengths in seconds per role and state; any pair without a case gives 0.
    /// </summary>
    private float getAnimationLength(RoleType roleType, AnimatorState state)
    {
        float length = 0;
        switch (roleType)
        {
            case RoleType.Hero:
                switch (state)
                {                      
                    case AnimatorState.stand:
                        length = 0.8f;
                        break;
                    case AnimatorState.idle:
                        length = 0.866f;
                        break;
                    case AnimatorState.walk:
                        length = 0.534f;
                        break;
                    case AnimatorState.attack03:                      
                        length = 1.666f;
                        break;
                    default:
                        break;
                }
                break;

            case RoleType.Monster:
                switch (state)
                {
                    case AnimatorState.stand:
                        length = 0.534f;
                        break;
                    case AnimatorState.walk:
                        length = 0.534f;
                        break;
                    case AnimatorState.attack01:
                        length = 0.866f;
                        break;
                    default:
                        break;
                }
                break;
        }
        return length;
    }

    /// <summary>
    /// A missing effect is skipped rather than played.
    /// </summary>
    private void PlayEffect(ParticleSystem effect)
    {
        if (effect != null)
        {
            effect.Play();
        }
    }

    /// <summary>
    /// Seconds for the action regardless of role; FixedUpdate stores the result in length each
    /// step, and states without a case give 0.
    /// </summary>
    protected float getAnimationLength(AnimatorState state)      
    {
        float length = 0;
        switch (state)
        {
            case AnimatorState.suffer:
                length = 0.334f;
                break;
            case AnimatorState.stand:
                length = 0.8f;
                break;
            case AnimatorState.idle:
                length = 0.866f;
                break;
            case AnimatorState.walk:
                length = 0.534f;
                break;
            case AnimatorState.attack03:                      
                length = 1.666f;
                break;          
            default:
                break;
        }               
        return length;
    }

    /// <summary>
    /// After the attack pause, requests one rotation on the next step.
    /// </summary>
    IEnumerator waitForAtk(float time)
    {
        yield return new WaitForSeconds(time);
        movementState = MovementState.rotate;          
    }

    /// <summary>
    /// After time seconds, scales obj back to localScale, which Start took from the monster.
    /// </summary>
    IEnumerator waitForScale(float time, GameObject obj)
    {                  
        yield return new WaitForSeconds(time);        
        iTween.ScaleTo(obj, iTween.Hash("scale", localScale, "looptype", iTween.LoopType.none));  
    }

    /// <summary>
    /// Contact with an object named Box stops the character and re-enables clicking; any other
    /// contact becomes an attack while the shared attack flag is set, and a hit reaction otherwise.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.name != "Box")
        {
            if (attack)
            {
                movementState = MovementState.none;
                actionState = AnimatorState.attack03;
                // The attack pose holds for 0.6 s before waitForAtk requests the turn.
                StartCoroutine(waitForAtk(0.6f));                
                
                if (isCtrl)
                {     
                    // Grows to 1.5 times the current scale, then shrinks back after 0.25 s;
                    // SetScale clears isCtrl, so this happens once per roll.
                    SetScale(gameObject);  
                    StartCoroutine(waitForScale(0.25f,gameObject));      
                }
                // Cleared at once, so further contacts during the attack take the hit branch.
                attack = false;   
            }
            else
            {               
                // Plays suffer once, passes translations[5] and 300 to the rotation call, and
                // freezes movement and rotation before rolling damage.
                PlayAnimation(roleAnimation, "suffer", WrapMode.Once);
                actionState = AnimatorState.suffer;
                movementState = MovementState.none;
                Movement.getInstance().rotation(gameObject, translations[5], 300);
                PlayEffect(sufferEffect);
                canRotate = false;  
                canMove = false;
                FallBlood();
            }         
        }
        else
        {
            actionState = AnimatorState.stand; 
            movementState = MovementState.none;
            Movement.getInstance().rotation(gameObject, translations[5], 300);
            canRotate = false;
            canMove = false;
            canClick = true;
        }
    }

    IEnumerator waitForSuffer(float time)
    {
        yield return new WaitForSeconds(time);       
    }

    /// <summary>
    /// Targets 1.5 times the scale at call time, e.g. 0.12 becomes 0.18 on each axis.
    /// </summary>
    void SetScale(GameObject obj)      
    {        
        iTween.ScaleTo(obj, iTween.Hash
            ("scale", obj.transform.localScale * 1.5f, "looptype", iTween.LoopType.none));
        isCtrl = false;
    }

    void Awake()
    {
        // Cached here, before Start reads roleAnimation.clip.
        roleAnimation = gameObject.GetComponent<Animation>();
    }

    void Start()
    {
        // Replaces the UIController made by the field initializer with the one on the UI camera's
        // UIPanel child.
        uiControl = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>();
        speed = 20f;
        // Both effects are stopped so they play only when AnimationLogic or a hit calls
        // PlayEffect.
        if (attackEffect != null) 
        {
            attackEffect.Stop();
        }
        if (sufferEffect != null)  
        {
            sufferEffect.Stop();
        }
        // Keeps the monster's starting scale for waitForScale to restore; monster must be assigned
        // in the Inspector.
        localScale = monster.transform.localScale;  
        // Falls back to the stand clip when the component has no default clip.
        if (roleAnimation.clip)      
        {
            currentClip = roleAnimation.clip;
        }
        else
        {
            currentClip = roleAnimation["stand"].clip;
        }
        movementState = MovementState.none;
        actionState = AnimatorState.stand;        
    }

    /// <summary>
    /// Each physics step picks states from position and yaw, refreshes length, then runs the three
    /// state steps in that order.
    /// </summary>
    void FixedUpdate()
    {
        // isHit is static, so the instance updated last sets it for all.
        isHit = gameObject.animation.IsPlaying("suffer");     
        // The cast truncates toward zero: x = -14.7 gives -14 and stops movement, while -13.9
        // gives -13 and does not.
        if ((int)gameObject.transform.position.x <= -14)      
        {
            canMove = false;
        }
        // eulerAngles.y lies in 0 to 360, and rounding means 269.6 counts as 270.
        if (canMove && Mathf.RoundToInt(gameObject.transform.rotation.eulerAngles.y) == 270)
        {
            actionState = AnimatorState.walk;
            movementState = MovementState.back;
            canRotate = false;                
        }       
        else if (!canRotate && Mathf.RoundToInt(gameObject.transform.rotation.eulerAngles.y) == 90)
        {            
            // Reached only when rotation is no longer allowed; at a yaw of 90 with canRotate still
            // set, no branch here changes the states.
            actionState = AnimatorState.stand; 
            movementState = MovementState.none;
            canClick = true;
        }       
        else
        {
            // Any other yaw below or above 90 (apart from the 270 case) asks for a rotation again,
            // so this runs until the yaw rounds to 90.
            if (Mathf.RoundToInt(gameObject.transform.rotation.eulerAngles.y) < 90)
            {
                actionState = AnimatorState.stand;
                movementState = MovementState.rotate;
            } else if (Mathf.RoundToInt(gameObject.transform.rotation.eulerAngles.y) > 90)
            {
                // This also catches a yaw of 270 once canMove is false, for example after x
                // reaches -14.
                actionState = AnimatorState.stand;
                movementState = MovementState.rotate;
            }
        }

        // Refreshed before CurrentAnimationState, which uses it as the stand fade time.
        length = getAnimationLength(actionState);

        // Nothing moves or animates until Start has set currentClip.
        if (currentClip != null)
        {
            AnimationLogic();
            CurrentAnimationState();
            CurrentMovementState();
        }
    }

    /// <summary>
    /// Rolls damage with Utils.random(50, 100), shows it as a floating label over the character and
    /// reports it to the UI.
    /// </summary>
    private void FallBlood()      
    {
        // Reset first so fallBlood equals this roll alone: a roll of 73 shows "-73" and sets
        // HurtBlood_Hero to -73.
        fallBlood = 0;               
             
        blood = Utils.random(50, 100);
        fallBlood += blood;   
        if (VlaueLabelObj == null)
        {
            // Loaded on the first hit and cached; each hit still instantiates a new label.
            VlaueLabelObj = Utils.loadObject("Prefabs/UI", "FallBloodLabel");
        }      
        ValueLabelGameObject = (GameObject)Instantiate(VlaueLabelObj);
        ValueLabelGameObject.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel/ComboEffect").transform; 
        ValueLabelGameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        // World position to screen pixels through the main camera, then back to world space
        // through the UI camera, so the label lands over the character in the UI.
        Vector3 point = UnityEngine.Camera.main.WorldToScreenPoint(transform.position);
        Vector3 targetPoint = UICamera.mainCamera.ScreenToWorldPoint(point);
        // z is flattened onto the UI plane and y lifted by 0.2 units so the label appears just
        // above the character.
        targetPoint.z = 0;
        targetPoint.y += 0.2f;           
        ValueLabelGameObject.transform.position = targetPoint;
        ValueLabelGameObject.GetComponent<UILabel>().text = "-" + fallBlood.ToString();
        uiControl.HurtBlood_Hero = -fallBlood;

    }
}
