/*
 * Drives the monster in the duel as a state machine. Start reads the monster's stats and starting
 * blood. Update then waits for the UI timer's attack signal, and a chain of iTween callbacks runs
 * the attack: rotate, walk to a point near the hero, attack, walk back, rotate, stand and restart
 * the timer. Every write to CurrentMonsterState picks a clip and wrap mode and plays it, and the
 * suffer clip also applies the hero's damage through FallBlood. Update watches for finished clips
 * to leave Attack and Suffer, and it disables the component after die.
 */
using UnityEngine;
using System.Collections;

public class PKMonsterControl : MonoBehaviour {

    public GameObject heroObj;
    /// <summary>
    /// Multiplied into the speed of six clips once in initData; 0.5 makes a clip of speed 1 play at
    /// half speed.
    /// </summary>
    public float speedRatio = 0.5f;
    /// <summary>
    /// Distance on x from the hero where the walk forward ends; with the default 7 and the hero at
    /// x 0, targetPos.x is 7.
    /// </summary>
    public float distacneTarget = 7;
    private MonsterState curMonsterState;
    private MonsterAnimationState nextAnimationState;
    private Animation monsterAnimation;
    private WrapMode wrapMode;
    private Vector3 targetPos;
    /// <summary>
    /// Position taken in initData; the walk back returns here, and after a suffer clip Update
    /// compares against it to decide whether to walk back.
    /// </summary>
    private Vector3 orginalPos;
    [HideInInspector]
    public PKHeroControl pkHeroControl;
    private UIController uiControl = new UIController();
    private AllUIManager allUIManager = new AllUIManager();
    public Monster curMonster = new Monster();
     [HideInInspector]
    public bool isCritical = true;
     [HideInInspector]
     public int heroBigZhaoHurt = -1;
    /// <summary>
    /// Prefab loaded by FallBlood on first use and reused for every damage label.
    /// </summary>
    private UnityEngine.Object VlaueLabelObj;
    private GameObject ValueLabelGameObject;
    private enum MonsterAnimationState
    {
        stand,
        walk,
        attack01,
        attack02,
        attack03,
        attack04,
        suffer,
        die,
        
    }
    public enum MonsterState
    {
        Stand,
        Forward,
        Attack,
        GoBack,
        Rotate,
        Suffer,
        die
    }
    public MonsterState CurrentMonsterState
    {
        // Every assignment, even of the current state, reruns ChangeMonsterState and so replays
        // that state's clip.
        set {
            curMonsterState = value;
            ChangeMonsterState();
        }
        get { return curMonsterState; }
    }
	// Use this for initialization
	void Start () {
        uiControl.startTimer = true;
        initData();
        
        // Replaces the inspector Monster with the one held by the scene's CensorshipController;
        // the stats below come from it.
        curMonster = GameObject.Find("CensorshipController").GetComponent<CensorshipController>().Censorship.monster;
        uiControl.enemyAttackFrequency = curMonster.AttackFrequency;
        uiControl.TotalEnemyBlood = curMonster.HP;
        // Coming from SuperScene carries the monster's blood over from GlobalDataManager;
        // otherwise the fight starts at full HP.
        if (GlobalDataManager.ChangeSceneName.Equals("SuperScene") || GlobalDataManager.isComefromSpuerScene)
        {
            uiControl.CurrentEnemyBlood = GlobalDataManager.MonsterCurBlood;
            uiControl.MonsterBloodLabel.text = GlobalDataManager.MonsterCurBlood+"";
        }
        else
        {
            uiControl.CurrentEnemyBlood = curMonster.HP;
            uiControl.MonsterBloodLabel.text = curMonster.HP+"";
        }
        // isComefromSpuerScene stays set for one second after Start and is then cleared.
        Invoke("resetState", 1);
	}

    private void resetState()
    {
        GlobalDataManager.isComefromSpuerScene = false;
    }
    void initData()
    {
        if (heroObj == null)
        {
            heroObj = GameObject.FindGameObjectWithTag("Hero");
        }
        if (monsterAnimation == null)
        {
            monsterAnimation = this.gameObject.GetComponent<Animation>();
        }
        orginalPos = this.transform.position;
        // Fixed here from the hero's position at start; no other code changes targetPos, so the
        // monster walks to this point on every attack.
        targetPos = new Vector3(heroObj.transform.position.x + distacneTarget, heroObj.transform.position.y, this.transform.position.z);
        pkHeroControl = heroObj.GetComponent<PKHeroControl>();
        setAnimationSpeed(speedRatio);
        // The UIController and AllUIManager created in the field initializers are replaced by the
        // components on the UI camera's UIPanel.
        uiControl = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>();
        allUIManager = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<AllUIManager>();
        // Goes through the setter so that the stand clip starts.
        CurrentMonsterState = MonsterState.Stand;
    }

    void setAnimationSpeed(float sr)
    {
        // Scales in place, so a second call would multiply again; attack03 and attack04 keep their
        // own speed.
        monsterAnimation[MonsterAnimationState.attack01.ToString()].speed *= sr;
        monsterAnimation[MonsterAnimationState.attack02.ToString()].speed *= sr;
        monsterAnimation[MonsterAnimationState.die.ToString()].speed *= sr;
        monsterAnimation[MonsterAnimationState.stand.ToString()].speed *= sr;
        monsterAnimation[MonsterAnimationState.suffer.ToString()].speed *= sr;
        monsterAnimation[MonsterAnimationState.walk.ToString()].speed *= sr;
        
    }
	// Update is called once per frame
	void Update () {
        // In the tutorial the monster is held in its stand clip and the attack timer is stopped
        // every frame.
        if (GlobalDataManager.gameSetting.isTutorial)
        {
            if (!monsterAnimation.isPlaying)
            {
                CurrentMonsterState = MonsterState.Stand;
            }
            uiControl.startTimer = false;
        }
        // While paused, or while the hero's skillAttackCount is 0 or more, only the switch to die
        // on victory is handled; attacks and clip ends wait.
        if (GlobalDataManager.g_isPause||pkHeroControl.skillAttackCount>=0)
        {
            if (allUIManager.CurrentGameState == AllUIManager.GameState.Victory && !CurrentMonsterState.Equals(MonsterState.die))
            {
                // Removing the iTween component stops any move or rotation in progress, so its
                // oncomplete callback cannot later pull the monster out of die.
                if (this.gameObject.GetComponent<iTween>() != null)
                {
                    Destroy(this.gameObject.GetComponent<iTween>());  
                }
                CurrentMonsterState = MonsterState.die;
                uiControl.startTimer = false;
                return;
            }
            return;
        }

        if (allUIManager.CurrentGameState == AllUIManager.GameState.Victory && !CurrentMonsterState.Equals(MonsterState.die))
        {
            if (this.gameObject.GetComponent<iTween>() != null)
            {
                Destroy(this.gameObject.GetComponent<iTween>());
            }
            CurrentMonsterState = MonsterState.die;
            uiControl.startTimer = false;
        }
        // The monster attacks only when the timer has fired and the hero stands. The timer stops
        // until Finish or a finished suffer animation restarts it.
        if (uiControl.canEnemyAttack && pkHeroControl.CurrentHeroState == PKHeroControl.HeroState.Stand && !CurrentMonsterState.Equals(MonsterState.die))
        {
            uiControl.canEnemyAttack = false;
            uiControl.startTimer = false;
            CurrentMonsterState = MonsterState.Rotate;
            SelfRotation(270, "TraggetMove");
            // isCritical is true when rd is at most CritRate: with CritRate 30, rd 25 gives true
            // and rd 31 gives false.
            int rd = Utils.random(0, 100);
            isCritical = rd > curMonster.CritRate?false:true;
            
        }
        // A clip with wrap mode Once that has stopped playing is the signal to move on from
        // Attack, Suffer or die.
        if (!monsterAnimation.isPlaying)
        {
            if (CurrentMonsterState.Equals(MonsterState.Attack))
            {
                CurrentMonsterState = MonsterState.Rotate;
                SelfRotation(90, "GoBack");
            }
            else if (CurrentMonsterState.Equals(MonsterState.Suffer))
            {
                // Both branches that find the monster away from orginalPos walk back; this one
                // also clears heroBigZhaoHurt.
                if (heroBigZhaoHurt > 0 && !this.transform.position.Equals(orginalPos))
                {
                    heroBigZhaoHurt = -1;
                    CurrentMonsterState = MonsterState.Rotate;
                    SelfRotation(90, "GoBack");
                }
                else
                {
                    if (!this.transform.position.Equals(orginalPos))
                    {
                        CurrentMonsterState = MonsterState.Rotate;
                        SelfRotation(90, "GoBack");
                    }
                    else
                    {
                        // Hit while at home: stand, and let the timer count toward the next attack
                        // again.
                        CurrentMonsterState = MonsterState.Stand;
                        uiControl.startTimer = true;
                    
                    }
                }
                
            }
            else if (CurrentMonsterState.Equals(MonsterState.die))
            {
                // Disabling the component stops any further Update calls.
                this.enabled = false;
            }
        }
	}
    private void SelfRotation(float degreesY,string targetMathf)
    {
       // Rotates to an absolute Y angle over 0.2 s; when it is done, iTween sends targetMathf as a
       // message to this object, which continues the attack chain.
       Hashtable ht = GetHashTableByDegrees(degreesY, 0.2f);
       ht.Add("oncomplete", targetMathf);
       iTween.RotateTo(this.gameObject, ht);
    }
    private Hashtable GetHashTableByDegrees(float degreesY,float time)
    {
        Hashtable ht = new Hashtable();
        // Both tween tables are named, use linear easing and do not loop.
        ht.Add("name", "MonsterRotate");
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("rotation", new Vector3(0, degreesY, 0));
        ht.Add("loopType", iTween.LoopType.none);
        ht.Add("time", time);
        return ht;
    }
    private Hashtable GetHashTableByType(float time,Vector3 targetPosition)
    {
        Hashtable ht = new Hashtable();
        ht.Add("name", "MonsterMove");
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("position", targetPosition);
        ht.Add("loopType", iTween.LoopType.none);
        ht.Add("time", time);
        return ht;
    }
    private void ChangeMonsterState()
    {
       float delaytime = 0;
        // Maps the state to a clip and wrap mode: Rotate reuses the stand clip and GoBack reuses
        // the walk clip, and every delay is 0.
        switch(curMonsterState)
        {
            case MonsterState.Stand:
                nextAnimationState = MonsterAnimationState.stand;
                wrapMode = WrapMode.Loop;
                delaytime = 0;
                break;
            case MonsterState.Forward:
                nextAnimationState = MonsterAnimationState.walk;
                wrapMode = WrapMode.Loop;
                delaytime = 0;
                break;
            case MonsterState.Attack:
                  // Switches on every PKMonsterTriggerListener capsule under the monster, so each
                  // attack can hit the hero once.
                  EnableChildCapsule();
                  nextAnimationState = MonsterAnimationState.attack01;
                  wrapMode = WrapMode.Once;
                  delaytime = 0;
                break;
            case MonsterState.GoBack:
                  nextAnimationState = MonsterAnimationState.walk;
                  wrapMode = WrapMode.Loop;
                  delaytime = 0;
                break;
            case MonsterState.Rotate:
                nextAnimationState = MonsterAnimationState.stand;
                wrapMode = WrapMode.Loop;
                delaytime = 0;
                break;
            case MonsterState.Suffer:
                nextAnimationState = MonsterAnimationState.suffer;
                wrapMode = WrapMode.Once;
                delaytime = 0;
                // Tells the UI that the enemy was hit; this is set on each entry to Suffer.
                uiControl.beAttack_Enemy = true;
                break;
            case MonsterState.die:
                nextAnimationState = MonsterAnimationState.die;
                wrapMode = WrapMode.Once;
                delaytime = 0;
                break;
            default:
                nextAnimationState = MonsterAnimationState.stand;
                wrapMode = WrapMode.Loop;
                delaytime = 0;
                break;
        }

        // Playback is deferred through Invoke, and PlayAnimationInInvoke reads nextAnimationState
        // and wrapMode when it runs, so two state changes before it fires both play the later
        // clip.
        Invoke("PlayAnimationInInvoke", delaytime);
    }

    void EnableChildCapsule()
    {
        PKMonsterTriggerListener[] ltArr = this.GetComponentsInChildren<PKMonsterTriggerListener>();
        foreach (var each in ltArr)
        {    
            each.capsule.enabled = true;
            
        }
    }
    /// <summary>
    /// Rotation done: walk for 0.4 s to targetPos, after which TraggetAtk starts the attack clip.
    /// </summary>
    void TraggetMove()
    {
        CurrentMonsterState = MonsterState.Forward;
        Hashtable ht = GetHashTableByType(0.4f, targetPos);
        ht.Add("oncomplete", "TraggetAtk");
        iTween.MoveTo(this.gameObject, ht);
    }
    void TraggetAtk()
    {
        CurrentMonsterState = MonsterState.Attack;
    }
    /// <summary>
    /// Walk for 0.5 s back to orginalPos; reachOrginal then turns to 230 degrees and Finish ends
    /// the cycle.
    /// </summary>
    void GoBack()
    {
        CurrentMonsterState = MonsterState.GoBack;
        Hashtable ht = GetHashTableByType(0.5f, orginalPos);
        ht.Add("oncomplete", "reachOrginal");
        iTween.MoveTo(this.gameObject, ht);
       
    }
    void reachOrginal()
    {
        CurrentMonsterState = MonsterState.Rotate;
        SelfRotation(230, "Finish");
    }
    void Finish()
    {
        CurrentMonsterState = MonsterState.Stand;
        uiControl.startTimer = true;
    }

    private void PlayAnimationInInvoke()
    {
 
        //设置动画播放周期
        if (monsterAnimation.IsPlaying(nextAnimationState.ToString()))
        {
            // Stopping a clip that is already running lets Play start it again from the beginning.
            monsterAnimation.Stop();
        }
        monsterAnimation.Play(nextAnimationState.ToString());
        monsterAnimation.wrapMode = wrapMode;

        //当人物被攻击的时候
        if (nextAnimationState.Equals(MonsterAnimationState.suffer))
        {
            // Each suffer clip played applies one portion of the hero's damage.
            FallBlood();
        }
        

    }
    private void FallBlood()
    {
        // Nothing to apply when the hero has no hits left and no single-hit damage is set.
        if (pkHeroControl.atkCount == 0&&heroBigZhaoHurt<0)
        {
            return;
        }
        bool isBaoJi = false;
        float hurt = 0;
        if (heroBigZhaoHurt < 0)
        {
            pkHeroControl.atkCount--;
            // The hero's totalAttack is split into hitNum portions of componentAttack, with the
            // rest on the last one: totalAttack 100 and componentAttack 30 give hitNum 3, and hits
            // of 30, 30 and 100 - 60 = 40.
            int hitNum = pkHeroControl.totalAttack / pkHeroControl.componentAttack;
            if (pkHeroControl.atkCount == 0)
            {
                hurt = pkHeroControl.totalAttack-(hitNum-1)*pkHeroControl.componentAttack;
            }
            else
            {
                hurt = pkHeroControl.componentAttack;
            }
            // On the first portion, when atkCount has just dropped from hitNum, the blood label
            // shows the whole attack plus baojiShangHai at once, floored at 0: blood 500,
            // totalAttack 100 and baojiShangHai 20 show 380.
            if (pkHeroControl.atkCount == hitNum - 1)
            {
                int curblood = uiControl.CurrentEnemyBlood - pkHeroControl.totalAttack-pkHeroControl.baojiShangHai;
                if (curblood < 0)
                {
                    curblood = 0;
                }
                uiControl.MonsterBloodLabel.text = curblood + "";
                // This method writes the label and HurtBlood_Enemy but does not change
                // CurrentEnemyBlood itself.
                uiControl.HurtBlood_Enemy = pkHeroControl.totalAttack + pkHeroControl.baojiShangHai;

                GameObject attack_hart = UICamera.mainCamera.transform.FindChild("UIPanel/BloodLabel/BloodLabelPanel/hart").gameObject;
                attack_hart.transform.localScale = new Vector3(1f, 1f, 1f);
                iTween.PunchScale(attack_hart, new Vector3(2f, 2f, 0f), 1f);
                if (pkHeroControl.baojiShangHai > 0)
                {
                    isBaoJi = true;
                }
               
            }

            
            
            
        }
        else
        {
            // Single-hit path: the whole heroBigZhaoHurt lands at once, and the field goes back to
            // -1.
            hurt = heroBigZhaoHurt;
            int curblood = (int)(uiControl.CurrentEnemyBlood - hurt);
            if (curblood < 0)
            {
                curblood = 0;
            }
            uiControl.MonsterBloodLabel.text = curblood + "";
            uiControl.HurtBlood_Enemy = heroBigZhaoHurt;
            heroBigZhaoHurt = -1;
        }
               
        if (VlaueLabelObj == null)
        { 
           VlaueLabelObj= Utils.loadObject("Prefabs/UI","FallBloodLabel");
        }
        // A new label object is made for every hit and placed under ComboEffect at 1.5 scale.
        ValueLabelGameObject = (GameObject)Instantiate(VlaueLabelObj);
        ValueLabelGameObject.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel/ComboEffect").transform;
        ValueLabelGameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        // Maps the monster's world position to screen space with the main camera, then back into
        // the UI camera's world space, flattened to z 0 and raised by 0.3.
        Vector3 theViewPos = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 theNGUIXy = UICamera.mainCamera.ScreenToWorldPoint(theViewPos);
        theNGUIXy.z = 0;
        theNGUIXy.y += 0.3f;
        ValueLabelGameObject.transform.position = theNGUIXy;
       
        if (isBaoJi)
        {
            ValueLabelGameObject.GetComponent<UILabel>().text = "-" + hurt + " 暴击" + pkHeroControl.baojiShangHai;
            // baojiShangHai is shown once, on the first portion, and then cleared.
            pkHeroControl.baojiShangHai = 0;
        }
        else
        {
            ValueLabelGameObject.GetComponent<UILabel>().text = "-" + hurt;
        }
      
        
    }
}
