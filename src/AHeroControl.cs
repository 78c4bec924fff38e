/*
 * Drives a battle hero through a cycle of walking to a target, attacking, turning, walking back
 * and turning again, using iTween for movement and rotation and the legacy Animation component for
 * clips. Update starts an attack when PetController.battleHasEgg is set and the hero is idle near
 * its start point, then reacts each frame to a finished one-shot clip by sending the hero home or
 * back to standing. Tween completion callbacks chain the steps: completeMove, then GoBack,
 * backToPos and Finish. Trigger contacts choose between an attack clip and a hit clip, and the hit
 * clip spawns a floating damage label and reports the damage to the UI controller.
 */
using UnityEngine;
using System.Collections;

public class AHeroControl : MonoBehaviour
{
    /// <summary>
    /// When true, OnTriggerEnter ignores contacts; Update clears it once BlockTime has counted
    /// below zero, so one contact is handled per roughly 2 seconds.
    /// </summary>
    private bool onceBlock = false;
    private float BlockTime = 2f;
    private float RotationTime = 0.3f;
    private float moveTime = 1f;
    [HideInInspector]
    public static bool heroIsAttack = false;
    private bool isForward = true;
    [HideInInspector]
    public static float suferDelayed = 0f;
    [HideInInspector]
    public float atkDelayed = 0f;
    private bool isOrginalPos = true;

    /// <summary>
    /// Members are turned into clip names with ToString, so each one must match a clip on the
    /// hero's Animation component.
    /// </summary>
    private enum aniHeroState
    {
        attack01,
        attack02,
        attack03,
        attack04,
        stand,
        idle,
        walk,
        pulling,
        drag,
        suffer,
        die
    }


    private Animation ani;
    private Vector3 orginalPos;
    private Hashtable ht = new Hashtable();
    [HideInInspector]
    public GameObject targetObj;
    private Vector3 targetPos;
    private aniHeroState nextState;
    private UIController uiControl = new UIController();
    private GameObject heroObj;
    private Object VlaueLabelObj;
    private GameObject ValueLabelGameObject;
    /// <summary>
    /// Time left before Update may start a new attack; PlayOnceEnterAnimation sets it to 1 after
    /// each hit.
    /// </summary>
    private float sufferDelay = 1f;
    private float atkDelay = 1f;
    private GameObject GongJI;
    private GameObject BeiJi;
    /**
     * 初始化
     * */
    void Start()
    {
        InitState();
    }
    private void InitState()
    {
        heroIsAttack = false;
        // The hero model is the parent object, so tweens and clips act on the parent while this
        // component sits on a child.
        uiControl = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>();
        heroObj = transform.parent.gameObject;
        ani = heroObj.animation;
        playAnimation(aniHeroState.stand, WrapMode.Loop);

        // The attack stop point is computed once, 5 units short on x: a target at x=12 gives a
        // stop at x=7, and later target movement is not followed.
        targetPos = new Vector3(targetObj.transform.position.x - 5f, targetObj.transform.position.y, targetObj.transform.position.z);
        orginalPos = heroObj.transform.position;
    }

    /**
     * 执行
     * */
    void Update()
    {
        if (PetController.battleHasEgg && !heroIsAttack)
        {
            // The check for being within 1 unit of the start x keeps a new attack from starting
            // while the hero is still away or walking back.
            if (sufferDelay <= 0)
            {
                if (Mathf.Abs(heroObj.transform.position.x - orginalPos.x) < 1)
                {
                    if (GongJI == null)
                    {
                        GongJI = heroObj.transform.FindChild("GongJiGuang").gameObject;
                    }
                    EffectHelper.play(GongJI);

                    Utils.cpoyList(GlobalDataManager.heroProp, GlobalDataManager.battleProp);
                    GlobalDataManager.battleProp.Clear();
                    PetController.battleHasEgg = false;
                    heroIsAttack = true;

                    isForward = true;
                    isOrginalPos = false;
                    ht = GetHashTableByType(moveTime, targetPos);
                    ht.Add("oncomplete", "completeMove");
                    ht.Add("oncompletetarget", gameObject);
                    // The tween waits 1 second before moving, while the walk clip starts at once.
                    ht.Add("delay", 1f);
                    iTween.MoveTo(heroObj, ht);
                    playAnimation(aniHeroState.walk, WrapMode.Loop);
                }
            }
        }

        // Looping clips keep isPlaying true, so this branch runs once a clip played in Once mode,
        // such as an attack or hit, has ended.
        if (!ani.isPlaying)
        {
            heroIsAttack = false;
            if (isForward)
            {
                // More than 1 unit from home means the hero is at the target, so it turns to 270
                // degrees and GoBack runs when the turn completes.
                if (Mathf.Abs(heroObj.transform.position.x - orginalPos.x) > 1)
                {
                    isForward = false;
                    playAnimation(aniHeroState.walk, WrapMode.Loop);

                    SelfRotation(270, "GoBack");
                }
                else
                {
                    playAnimation(aniHeroState.stand, WrapMode.Loop);
                }
            }
            else
            {
                playAnimation(aniHeroState.stand, WrapMode.Loop);
            }
        }

        if (BlockTime < 0)
        {
            onceBlock = false;
        }
        else
        {
            BlockTime -= Time.deltaTime;
        }
        if (sufferDelay > 0)
        {
            sufferDelay -= Time.deltaTime;
        }
    }

    /**
     * 完成移动
     * */
    private void completeMove()
    {
        onceBlock = true;
        BlockTime = 2f;
        Debug.Log("主动攻击");
        nextState = aniHeroState.attack01;
        // Move and rotation tweens share the name HeroMoveToHit, so this stops whichever of them
        // is running.
        iTween.StopByName(heroObj, "HeroMoveToHit");

        Invoke("PlayOnceEnterAnimation", atkDelayed);
        // Tells the monster side to take its hit as the hero's attack clip is queued.
        AMonsterControl.isSuffer = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!onceBlock)
        {
            onceBlock = true;
            BlockTime = 2f;
            // Only an advancing hero attacks on contact; any other contact is treated as the hero
            // being hit where it stands.
            if (heroIsAttack && isForward)
            {
                Debug.Log("英雄：主动攻击");
                nextState = aniHeroState.attack01;
                iTween.StopByName(heroObj, "HeroMoveToHit");

                Invoke("PlayOnceEnterAnimation", atkDelayed);
            }
            else
            {
                if (GongJI != null)
                {
                    // The attack glow is stopped so it does not keep playing during the hit clip.
                    ParticleSystem[] ps = this.GongJI.GetComponentsInChildren<ParticleSystem>(); 
                    foreach(ParticleSystem p in ps)
                    {
                        p.Stop(true);
                    }
                        
                }

                Debug.Log("英雄：原地受击");
                nextState = aniHeroState.suffer;
                //英雄原地受击

                Invoke("PlayOnceEnterAnimation", suferDelayed);
            }
        }
    }

    private void GoBack()
    {
        // The child is moved to z = -10 for the walk home, and Finish moves it back to z = 10
        // after the final turn.
        transform.localPosition = new Vector3(0, 0, -10f);
        ht = GetHashTableByType(moveTime, orginalPos);
        ht.Add("oncomplete", "backToPos");
        ht.Add("oncompletetarget", gameObject);
        iTween.MoveTo(heroObj, ht);
    }

    private void backToPos()
    {
        SelfRotation(90, "Finish");
    }

    private void Finish()
    {
        transform.localPosition = new Vector3(0, 0, 10f);
        // heroIsAttack is still set here only when a new attack began during the final turn, so
        // the walk goes on and the flag stays set for it.
        if (heroIsAttack)
        {
            playAnimation(aniHeroState.walk, WrapMode.Loop);
        }
        else
        {
            playAnimation(aniHeroState.stand, WrapMode.Loop);
            heroIsAttack = false;
        }

        isOrginalPos = true;
        Debug.Log("finish heroMove");
    }


    /// <summary>
    /// targetMathf names the method iTween calls on this object when the turn ends.
    /// </summary>
    private void SelfRotation(float degreesY, string targetMathf)
    {
        Hashtable ht = GetHashTableByDegrees(degreesY, RotationTime);
        ht.Add("oncomplete", targetMathf);
        ht.Add("oncompletetarget", gameObject);
        iTween.RotateTo(heroObj, ht);
    }
    private Hashtable GetHashTableByDegrees(float degreesY, float time)
    {
        Hashtable ht = new Hashtable();
        ht.Add("name", "HeroMoveToHit");
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("rotation", new Vector3(0, degreesY, 0));
        ht.Add("loopType", iTween.LoopType.none);
        ht.Add("time", time);

        return ht;
    }
    private Hashtable GetHashTableByType(float time, Vector3 targetPosition)
    {
        Hashtable ht = new Hashtable();
        ht.Add("name", "HeroMoveToHit");
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("position", targetPosition);
        ht.Add("loopType", iTween.LoopType.none);
        ht.Add("time", time);

        return ht;
    }

    private void playAnimation(aniHeroState state, WrapMode wrapmode)
    {
        if (ani == null)
        {
            ani = heroObj.animation;
        }

        ani.Play(state.ToString());
        ani.wrapMode = wrapmode;
    }

    /// <summary>
    /// Plays the clip chosen in nextState once, after the Invoke delay set by the caller.
    /// </summary>
    private void PlayOnceEnterAnimation()
    {
        ani.Play(nextState.ToString());
        ani.wrapMode = WrapMode.Once;
        if (nextState.ToString().Equals(aniHeroState.suffer.ToString()))
        {
            if (BeiJi == null)
            {
                BeiJi = heroObj.transform.FindChild("BeiJi").gameObject;
            }
            EffectHelper.play(BeiJi);

            // Resets the cooldown, so Update waits 1 second after a hit before the next attack can
            // start.
            sufferDelay = 1;
          
            FallBlood();
        }
    }

    private void FallBlood()
    {
        float random = 0;
        // The damage value is drawn from Utils.random with bounds 100 and 200 and is used both for
        // the label text and for the UI damage value.
        random = Utils.random(100, 200);

        if (VlaueLabelObj == null)
        {
            VlaueLabelObj = Utils.loadObject("Prefabs/UI", "FallBloodLabel");
        }
        ValueLabelGameObject = (GameObject)Instantiate(VlaueLabelObj);
        ValueLabelGameObject.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel/ComboEffect").transform;
        ValueLabelGameObject.transform.localScale = new Vector3(1.5F, 1.5F, 1.5F);

        // The hero's world position goes through the main camera to screen space, then through the
        // UI camera back to world space, so the label sits over the hero in the UI layer; z is
        // flattened to 0 and y raised by 0.2.
        Vector3 playObj2camVP = Camera.main.WorldToScreenPoint(heroObj.transform.position);
        Vector3 txtPos = UICamera.mainCamera.ScreenToWorldPoint(playObj2camVP);
        txtPos.z = 0;
        txtPos.y += 0.2f;
        ValueLabelGameObject.transform.position = txtPos;

        ValueLabelGameObject.GetComponent<UILabel>().text = "-" + random;
        // For a roll of 150 the label reads -150 and HurtBlood_Hero is set to -150.
        uiControl.HurtBlood_Hero = -(int)random;
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1.5f);
    }
}
