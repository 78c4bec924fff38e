/*
 * Drives a player who, on a click outside the 2dUI layer, jumps sideways to the x of a scanning
 * locator bone and then extends a tong arm along the locator's angle. The arm grows every frame
 * until it leaves the screen or something sets hadCatch or reachMax, then shrinks back; when fully
 * retracted the player jumps back to the saved start and returns to stand. Each tween's oncomplete
 * callback moves the state on (JumpToCatchingPos, JumpToStartPos), and stopLocater, copied to the
 * locator's GameObjectRotate each frame, freezes the scan while a throw runs. The same Update pass
 * also shows the idle clip after 8 seconds without input and feeds counters to the ComboAttackBar.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    #region Variables
    public GameObject m_arm;                //玩家手臂
    public GameObject m_armBone;            //手臂骨骼
    public GameObject m_tong;               //钳子
    public GameObject m_ReachScreen;        //手臂伸长后到屏幕边界的检测点
    private Transform m_tongTransform;      //钳子位置
    private Animation m_tongAnimation;      //钳子动画
    public Vector3 startArmPosition;        //手臂初始位置
    private Vector3 startPosition;          //玩家角色初始位置
    private Vector3 regionArmBonePos;       //手臂骨骼初始位置
    public bool reachMax;                   //判断手臂是否到最长
    public bool hadCatch;                   //判断钳子是否抓到了东西
    public GameObject rotationBone;         //旋转的骨骼
    private GameObject locaterMod;          //定位器模型
    public int comboAttackTimes;            //记录后面几次的总个数
    public int comboAttackBarTimes;         //记录开始几次抓到恐龙的次数
    [HideInInspector]
    public int curCensorshipCatchZZ;        //当前审判模式捕获的直子数
    public enum playerState
    {
        stand,
        idle,
        catching,
        jump,
        fail,
        victory
    };
    public float standardCatchSpeed = 20;       //钳子伸长基础速度
    public float catchSpeedPercent = 1;         //钳子伸长实际速度(系数)
    public float slowSpeedPercent = 1;          //钳子缩回基础速度(系数)
    private float noOpeartionTime;              //玩家没有操作时间
    private bool stopLocater;                   //停止PopupLocator上下扫描
    private Vector3 currentScreenPosition;      //当前屏幕坐标
    public bool beginToAdd = false;             //开始加钱
    private Ray ray;                            //射线
    public ComboAttackBar comboAttackContr;	 //连锁攻击kuang金额
    private RaycastHit hitInfo;                 //射线碰撞信息
    private playerState state;
    private AllUIManager uiManager;             //UI管理
    private bool startTimer = true;             //计时器开启
    private bool hadPlay;
    private float time;
    private Animation ani;                      //角色动画
    private Animation tongAni;
    public bool isNewbieguide;                  //是新手引导吗
    public playerState currentState
    {
        // Setting currentState plays the matching clip at once through CurrentAnimation; assigning
        // state directly skips that.
        get { return state; }
        set
        {
            state = value;
            CurrentAnimation();
        }
    }
    #endregion

    #region UnityAPI
    void Start()
    {
        if (GlobalDataManager.ChangeSceneName.Equals("SuperScene"))
        {
            // A factor of 2 doubles both the stretch and the retract speed in SuperScene.
            catchSpeedPercent = 2;
        }
        else
        {
            catchSpeedPercent = 1;
        }
        InitData();
    }

    public void InitData() //初始化数据
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;                      //每一次进场景都要设置才有效
        ani = animation;
        tongAni = m_tong.animation;
        startPosition = transform.position;

        regionArmBonePos = m_armBone.transform.localPosition;

        comboAttackContr = UICamera.mainCamera.transform.GetComponentInChildren<ComboAttackBar>();
        comboAttackTimes = 0;
        comboAttackBarTimes = 0;
        // Every jump tween lasts as long as the jump clip's length.
        time = ani.GetClip("jump").length;
        hadPlay = false;
        stopLocater = false;
        currentState = playerState.stand;
        uiManager = UICamera.mainCamera.transform.GetComponentInChildren<AllUIManager>();
        //宠物的捕捉速度加成
        standardCatchSpeed = (float)(standardCatchSpeed * (1 + GlobalDataManager.CurrentUser.CurrentPet.CatchSpeedAdd));
        locaterMod = GameObject.Find("locator_mod/Bone01");
    }

    void Update()
    {
        // While paused, only the newbie guide keeps the arm moving, and hadPlay makes the victory
        // or fail clip start just once; the gameplay steps below run only in the Gaming state.
        if (GlobalDataManager.g_isPause)                //当游戏为暂停状态时不做如下操作
        {
            if (isNewbieguide) 
            {
                ArmControl();
            }
            if (uiManager.CurrentGameState == AllUIManager.GameState.Victory)
            {
                m_arm.SetActive(false);
                if (!hadPlay)
                {
                    currentState = playerState.victory;
                    hadPlay = true;
                }
            }
            else if (uiManager.CurrentGameState == AllUIManager.GameState.Failure)
            {
                m_arm.SetActive(false);
                if (!hadPlay)
                {
                    currentState = playerState.fail;
                    hadPlay = true;
                }
            }
            return;
        }
        if (uiManager.CurrentGameState == AllUIManager.GameState.Gaming)
        {
            PlayerMoveControl();
            ArmControl();
            ResetLocater();
            PlayerStateControl();
            CurrentAnimation();
            ComboAttackControl();
        }
    }
    #endregion

    #region Functions
    void PlayerMoveControl()//角色移动控制
    {
        // Input is taken whenever the player is not catching.
        if (state != playerState.catching && CanInput())
        {
            // The jump clip plays only if the x differs; the tween still runs either way, so its
            // callback still enters catching.
            if (transform.position != new Vector3(locaterMod.transform.position.x, transform.position.y, transform.position.z))
            {
                currentState = playerState.jump;
            }
            stopLocater = true;
            startTimer = false;
            // Only x changes; y and z are kept, so the jump is sideways.
            iTween.MoveTo(gameObject, GetJumpHashTable(new Vector3(locaterMod.transform.position.x, transform.position.y, transform.position.z), false));
        }
    }

    Hashtable GetJumpHashTable(Vector3 targetPosition, bool isBack)
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Add("easeType", iTween.EaseType.linear);
        hashTable.Add("position", targetPosition);
        if (isBack == false)
        {
            // isBack chooses the callback: false leads into a catch, true ends a throw.
            hashTable.Add("oncomplete", "JumpToCatchingPos");
        }
        else
        {
            hashTable.Add("oncomplete", "JumpToStartPos");
        }
        hashTable.Add("loopType", iTween.LoopType.none);
        hashTable.Add("time", time);


        return hashTable;
    }

    void JumpToCatchingPos()
    {
        currentState = playerState.catching;
        m_arm.SetActive(true);
        hadCatch = false;               //在出手的时候捕捉到物体时此标记置为false，否则为true
        // RotateTone runs after state is set to catching, since it returns early in any other
        // state.
        RotateTone();
    }

    void JumpToStartPos()
    {
        currentState = playerState.stand;
        startTimer = true;
        // Clearing the counter and re-enabling the timer restarts the 8-second idle countdown.
        noOpeartionTime = 0;
    }

    bool CanInput()
    {
        // Only the frame of the press counts, not a held button.
        if ((!GlobalDataManager.g_isPause) && Input.GetMouseButtonDown(0))  //按住左键，且没暂停时
        {
            ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            // The ray comes from the UI camera: a hit on the 2dUI layer blocks input, while a hit
            // on anything else, or no hit, lets the throw start.
            if (Physics.Raycast(ray, out hitInfo))
            {
                GameObject obj = hitInfo.collider.gameObject;
                if (obj.layer == LayerMask.NameToLayer("2dUI"))             //碰撞检测到UI组件返回不能操作
                {
                    return false;
                }
                else                                                        //碰撞检测到UI组件以外的碰撞组件返回可以操作
                {
                    return true;
                }
            }
            return true;                                                    //没有碰撞到任何物体，返回可以操作
        }
        else                                                                //未按住左键，或暂停时返回不能操作
        {
            return false;
        }

    }

    void ComboAttackControl()  //连锁攻击判断
    {
        // notComboAttack is consumed here: both counters reset and the flag is cleared in the same
        // frame.
        if (comboAttackContr.notComboAttack == true)
        {
            comboAttackTimes = 0;
            comboAttackBarTimes = 0;
            comboAttackContr.notComboAttack = false;
            if (comboAttackContr.CanGoSuperScene)
            {
                stopLocater = true;
            }
        }
        // The bar is shown once comboAttackBarTimes reaches 3; otherwise a pending beginToAdd sets
        // the bar's newValue to 300. beginToAdd is cleared in both branches.
        if (comboAttackContr.IsShow == false && comboAttackBarTimes >= 3)   //连锁攻击判断
        {
            comboAttackContr.IsShow = true;
            beginToAdd = false;
        }
        else if (beginToAdd)                                                    //连锁攻击计算
        {
            comboAttackContr.newValue = 300;
            beginToAdd = false;
        }
    }

    void ArmControl()
    {
        if (state == playerState.catching)
        {
            stopLocater = true;
            // ReachScreen runs first and sets reachMax itself when the tong leaves the screen, so
            // the next frame takes the retract branch.
            if (!ReachScreen() && reachMax == false && hadCatch == false)  //没伸到目标点，没捕捉到恐龙、宠物魔法蛋时
            {
                GlobalDataManager.Block_IsCatchEgg = false;   //为避免出界出现新手镰刀问题，在此处取消是否出现捕捉苍龙类动物条的屏蔽
                // The short and long locator effects are swapped only while the long one is
                // playing.
                if (EffectHelper.isPlaying(GameObject.Find("locator_mod/Bone01/LongLocator")))   //短指针播放特效，长指针停止特效
                {
					EffectHelper.play(GameObject.Find("locator_mod/Bone01/ShortLocator"));
					EffectHelper.stop(GameObject.Find("locator_mod/Bone01/LongLocator"));
                }
                StretchArm(m_armBone);
            }
            else if (reachMax == true || hadCatch == true)    //伸到目标点或捕捉到恐龙、宠物魔法蛋时
            {
                // The tong's particles are stopped only on an empty return.
                if (hadCatch == false)
                {
                    ParticleSystem[] pps = m_tong.GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem pp in pps)
                    {
                        pp.Stop(true);
                    }
                }
                ShortenArm(m_armBone);
            }
        }
        else
        {
            m_arm.SetActive(false);
        }
    }

    void ResetLocater()
    {
        if (locaterMod != null)
        {
            // The scan is frozen while stopLocater is true and resumes once ShortenArm clears it.
            locaterMod.GetComponent<GameObjectRotate>().isCatching = stopLocater ? true : false;        //反转扫面
        }
    }

    void StretchArm(GameObject armBone)
    {
        // Returning while timeScale is 0 keeps the arm still during a frozen game.
        if (armBone == null || Time.timeScale == 0)
        {
            return;
        }
        // The arm stretches toward negative local x at 0.036 × 20 × 1 = 0.72 units a second at any
        // frame rate, 0.012 units a frame at 60 fps.
        armBone.transform.localPosition -= new Vector3(0.036f, 0, 0) * Time.deltaTime * standardCatchSpeed * catchSpeedPercent;
        tongAni.CrossFade("open");
    }

    void ShortenArm(GameObject arm)
    {
        if (arm == null || Time.timeScale == 0)
        {
            return;
        }
        if (hadCatch)
        {
            // With a catch, slowSpeedPercent also applies: at 0.5 with the defaults the arm comes
            // back at 0.36 units a second instead of 0.72.
            arm.transform.localPosition += new Vector3(0.036f, 0, 0) * Time.deltaTime * standardCatchSpeed * slowSpeedPercent * catchSpeedPercent;
        }
        else
        {
            arm.transform.localPosition += new Vector3(0.036f, 0, 0) * Time.deltaTime * standardCatchSpeed * catchSpeedPercent;
        }
        tongAni.CrossFade("clamp");
        // Stretching lowers local x, so retracting raises it; reaching startArmPosition.x ends the
        // throw. The bone then snaps to the position saved in InitData, any held beikeDu clone is
        // destroyed, scanning resumes and the player jumps back.
        if (arm.transform.localPosition.x >= startArmPosition.x)
        {
            reachMax = false;
            m_armBone.transform.localPosition = regionArmBonePos;
            if (m_tong.transform.FindChild("EggContainer/beikeDu(Clone)") != null)
            {
                Destroy(m_tong.transform.FindChild("EggContainer/beikeDu(Clone)").gameObject);
            }
            stopLocater = false;
            currentState = playerState.jump;
            iTween.MoveTo(gameObject, GetJumpHashTable(startPosition, true));
        }
    }

    bool ReachScreen()
    {
        if (m_ReachScreen == null)
        {
            return false;
        }
        currentScreenPosition = Camera.main.WorldToScreenPoint(m_ReachScreen.transform.position);//读取到达边界物体的实时坐标
        // Inside means strictly within the screen: on a 1280-pixel-wide screen, x 1280 already
        // counts as out.
        if (currentScreenPosition.x < Screen.width && currentScreenPosition.x > 0 && currentScreenPosition.y < Screen.height && currentScreenPosition.y > 0)
        {
            return false;
        }
        else
        {
            reachMax = true;
            // Leaving the screen clears comboAttackTimes, and also comboAttackBarTimes unless the
            // bar is already showing.
            comboAttackTimes = 0;
            if (!comboAttackContr.IsShow)
            {
                comboAttackBarTimes = 0;
            }
            return true;
        }
    }

    void RotateTone()
    {
        if (rotationBone == null || locaterMod == null || state != playerState.catching)
        {
            return;
        }
        // The arm bone takes the locator's world rotation at the moment of the catch, so the arm
        // points where the scan stopped.
        rotationBone.transform.rotation = locaterMod.transform.rotation;
    }

    void CurrentAnimation()
    {
        // Update calls this every frame in Gaming, so stand, fail and victory restart only when
        // not already playing, while idle, jump and catching are cross-faded again on each call.
        switch (state)
        {
            case playerState.stand:
                if (!ani.IsPlaying("stand"))
                {
                    ani["stand"].wrapMode = WrapMode.Loop;
                    PlayAnimationByName("stand");
                }
                break;
            case playerState.idle:
                ani["idle"].wrapMode = WrapMode.Once;
                PlayAnimationByName("idle");
                break;
            case playerState.jump:
                ani.wrapMode = WrapMode.Once;
                // Jump plays at 0.75 speed; other clips use the default 0.25.
                PlayAnimationByName("jump", 0.75f);
                break;
            case playerState.catching:
                ani.wrapMode = WrapMode.Once;
                // localEulerAngles runs from 0 to 360: 45 picks right, 300 picks left, and 5 or
                // 355 pick middle.
                if (rotationBone.transform.localEulerAngles.x > 10 && rotationBone.transform.localEulerAngles.x < 90)
                {
                    PlayAnimationByName("right");
                }
                else if (rotationBone.transform.localEulerAngles.x < 350 && rotationBone.transform.localEulerAngles.x > 270)
                {
                    PlayAnimationByName("left");
                }
                else
                {
                    PlayAnimationByName("middle");
                }
                break;
            case playerState.fail:
                if (!ani.IsPlaying("fail"))
                {
                    ani["fail"].wrapMode = WrapMode.Once;
                    PlayAnimationByName("fail");
                }
                break;
            case playerState.victory:
                if (!ani.IsPlaying("victory"))
                {
                    ani["victory"].wrapMode = WrapMode.Once;
                    PlayAnimationByName("victory");
                }
                break;
            default:
                break;
        }
    }
    void PlayerStateControl()
    {
        // The idle timer runs only in stand or idle.
        if (state == playerState.catching || state == playerState.jump || state == playerState.victory || state == playerState.fail)
        {
            return;
        }
        if (startTimer == true)
        {
            // After 8 seconds idle starts; once the idle clip finishes, the player returns to
            // stand and the count starts again from 0.
            if (noOpeartionTime >= 8)
            {
                if (state != playerState.idle)
                {
                    currentState = playerState.idle;
                }
                else if (state == playerState.idle && !ani.IsPlaying("idle"))
                {
                    currentState = playerState.stand;
                    noOpeartionTime = 0;
                }
            }
            else
            {
                noOpeartionTime += Time.deltaTime;
            }
        }
    }

    void PlayAnimationByName(string clipName, float speed = 0.25f)
    {
        if (string.IsNullOrEmpty(clipName))
        {
            return;
        }
        // The cross-fade lasts 0.009 seconds, and the clip speed is set after it, defaulting to a
        // quarter of normal.
        ani.CrossFade(clipName, 0.009f);
        ani[clipName].speed = speed;
    }
    #endregion
}
