/*
 * Drives a hero character on a side-scrolling mode-selection screen. A mouse release raycasts into
 * the scene, and the hero turns toward the clicked object through an iTween rotation. The
 * rotation's oncomplete callback starts a fixed-speed walk, and the walk's callback turns the
 * hero, sets Stand and checks which door it stopped at. Each frame the camera is clamped to limits
 * derived from the background mesh, then shifted by the hero's movement, and two background layers
 * are repositioned for parallax. Touching a door collider enlarges and repeatedly wobbles that
 * door's label. Reaching the left door sets isLoadLevel, which makes the hero rise and starts
 * scene loading.
 */
using UnityEngine;
using System.Collections;

public class ModeSelectionSceneControl : MonoBehaviour
{
    /// <summary>
    /// Seconds without any key or mouse button held, accumulated only by PlayerStateControl and
    /// reset to zero on any input.
    /// </summary>
    private float noOpeartionTime; // 静止时间
    private bool startTimer;  // 是否开始计时(即玩家是否有操作)

    public enum State { Stand, Walk, Idle } // 人物状态
    /// <summary>
    /// Hides the inherited Component.animation; initData fills it from base.animation before Start
    /// first sets a state.
    /// </summary>
    private new Animation animation; // 动画
    /// <summary>
    /// Position of the last clicked object; only its x becomes the walk target, and
    /// MoveToDestination passes it along when the left door is reached.
    /// </summary>
    private Vector3 moveToPos;
    [HideInInspector]
    public float HeroSpeed = 1f;
    /// <summary>
    /// Exactly one of these two flags is set by PlayerControl, and it selects which branch of
    /// MoveCamera follows the hero.
    /// </summary>
    private bool moveToRight = false;
    private bool moveToLeft = false;
    private float ScreenWidth;
    /// <summary>
    /// Divides the screen width in MoveCamera; with 3 on a 900-pixel screen, screenMaxX is 600 and
    /// screenMinX is 300.
    /// </summary>
    public float RightMaxRatio = 3;
    public float LeftMaxRatio = 3;
    /// <summary>
    /// An x of 5000 marks "no previous frame"; MoveCamera then stores the current hero position
    /// instead of moving the camera, so a new walk never starts with a jump.
    /// </summary>
    private Vector3 oldPos = new Vector3(5000, 0, 0);
    private Vector3 newPos = new Vector3(0, 0, 0);
    private Transform trCamera;

    private Vector3 curHeroPos = new Vector3(0, 0, 0);
    private Vector3 bgLeftBottom = new Vector3(0, 0, 0);
    private Vector3 bgRightUp = new Vector3(0, 0, 0);
    private Vector3 curCameraPos = new Vector3(0, 0, -50);
    private Vector3 tRightUp = new Vector3(0, 0, 0);
    private Vector3 tleftBottomPos = new Vector3(0, 0, 0);
    private Vector3 maxCameraPos = new Vector3(0, 0, 0);

    private GameObject cupEgg;
    private GameObject LeftDoor;
    private GameObject RightDoor;
    /// <summary>
    /// Handed to the loading prefab in BeginLoadLevel; MoveToDestination rewrites it for whichever
    /// door or cup the hero stops near.
    /// </summary>
    private string SceneName = "Map1";

    private Ray ray;
    private RaycastHit hitInfo;
    private bool isFocus = false;

    //开门口的动画
    private bool isLoadLevel = false;
    private GameObject AthleticsLabel;
    private GameObject DMXLabel;
    /// <summary>
    /// Applied per frame, not per second, so at 60 fps the hero rises 1.2 units per second.
    /// </summary>
    private float MoveUpSpeed = 0.02f;
    // punch时间gameobjec物体类型
    int punchObjectType = 3;
    private GameObject backGround;
    private GameObject backGround1;
    private GameObject backGround2;
    private Vector3 oldbgpostion = new Vector3(0, 0, 0);
    /// <summary>
    /// Camera x limits that keep the viewport edge inside the background; computed once in Start.
    /// </summary>
    private Vector3 maxCameraRightPos = new Vector3(0, 0, 0);
    private Vector3 maxCameraLeftPos = new Vector3(0, 0, 0);
    // 鼠标点击声音
    AudioManager audioManager = new AudioManager();
    /// <summary>
    /// Half the viewport width in world units, measured from the screen centre to the right edge.
    /// </summary>
    float offect;

    // 控制人物状态
    private State currentState;
    /// <summary>
    /// Every assignment, even of the current state, calls PlayAnimation and restarts the
    /// cross-fade.
    /// </summary>
    public State CurrentState
    {
        get { return currentState; }
        set
        {
            currentState = value;
            PlayAnimation();
        }
    }
    void Awake()
    {
        // A zero time scale would freeze the time-scaled tweens and Time.deltaTime-based timing
        // used here.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        initData();
        if (GlobalDataManager.gameSetting.isTutorial)
        {
            GameObject newbieGuide = Resources.Load("Prefabs/NewbieGuide/UI_MS_Newbie") as GameObject;
            GameObject instantiateGuide = (GameObject)Instantiate(newbieGuide);
            // Assigning a parent keeps the world scale, so the local scale is reset to 1
            // afterwards.
            instantiateGuide.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
            instantiateGuide.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    void Start()
    {
        // Start runs after every Awake, so initData has already found the animation and scene
        // objects.
        CurrentState = State.Stand;

        GameObject mapObject = GameObject.Find("BackGround");
        Bounds bounds = mapObject.GetComponent<MeshFilter>().mesh.bounds;

        // Uses bounds.max for both edges and mesh z for height; for example, a scale x of 10 and a
        // bounds.max.x of 5 give edges at -50 and 50.
        bgLeftBottom = new Vector3(-mapObject.transform.localScale.x * bounds.max.x, -mapObject.transform.localScale.z * bounds.max.z, 0);
        bgRightUp = new Vector3(mapObject.transform.localScale.x * bounds.max.x, mapObject.transform.localScale.z * bounds.max.z, 0);

        tRightUp = Camera.main.ScreenToWorldPoint(new Vector3(ScreenWidth, 0, 0));
        tleftBottomPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));

        // The world point of the screen centre; subtracting it from the right-edge point gives
        // offect.
        Vector3 tCamerapos = Camera.main.ScreenToWorldPoint(new Vector3(ScreenWidth / 2, 0, 0));
        offect = tRightUp.x - tCamerapos.x;
        // Example: a right edge at 50 and an offect of 8 give a right limit of 42; a left edge at
        // -50 gives a left limit of -42.
        maxCameraRightPos = new Vector3(bgRightUp.x - offect, 0, -50);
        maxCameraLeftPos = new Vector3(bgLeftBottom.x + offect, 0, -50);

        audioManager = Camera.main.transform.GetComponent<AudioManager>();
    }
    void initData()
    {
        animation = base.animation;
        ScreenWidth = Screen.width;
        trCamera = Camera.main.transform;
        cupEgg = GameObject.Find("Button/CupEgg");
        LeftDoor = GameObject.Find("Button/LeftDoor");
        RightDoor = GameObject.Find("Button/RightDoor");
        backGround1 = GameObject.Find("BackGround/2");
        backGround2 = GameObject.Find("BackGround/1");
        backGround = GameObject.Find("BackGround");
        oldbgpostion = base.transform.position;
        AthleticsLabel = GameObject.Find("BackGround/AthleticsLabel");
        if (AthleticsLabel != null)
        {
            AthleticsLabel.SetActive(true);
        }
        DMXLabel = GameObject.Find("BackGround/DMXLabel");
        if (DMXLabel != null)
        {
            DMXLabel.SetActive(true);
        }
        base.transform.position = new Vector3(cupEgg.transform.position.x, base.transform.position.y, base.transform.position.z);
    }

    void Update()
    {
        if (!isLoadLevel)
        {
            // Snaps a camera past either limit back onto it; with limits of -42 and 42, a camera
            // at 45 moves to 42 and one at -45 moves to -42.
            if (maxCameraRightPos.x <= trCamera.position.x && maxCameraLeftPos.x <= trCamera.position.x)
            {
                trCamera.position = new Vector3(maxCameraRightPos.x, 0, -50);
            }
            else if (maxCameraLeftPos.x >= trCamera.position.x)
            {
                if (maxCameraRightPos.x >= trCamera.position.x)
                {
                    trCamera.position = new Vector3(maxCameraLeftPos.x, 0, -50);
                }
            }
            // Input is handled before the camera moves, so a click's direction flags take effect
            // in the same frame.
            PlayerControl();
            MoveCamera();
        }
        else
        {
            base.transform.Translate(new Vector3(0, MoveUpSpeed, 0));
        }
    }

    /// <summary>
    /// 玩家控制
    /// </summary>
    void PlayerControl()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // The UI camera is tested first, and any hit on the 2dUI layer consumes the click so
            // that it never moves the hero.
            ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitInfo))
            {
                if (hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("2dUI"))
                {
                    return;
                }
            }
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitInfo))
            {
                GameObject moveToObject = hitInfo.collider.gameObject;
                // Clicks on the background itself or on ProhibitInterface are ignored; any other
                // collider becomes a destination.
                if (moveToObject.name.Equals("BackGround") || moveToObject.name.Equals("ProhibitInterface"))
                {
                    return;
                }

                moveToPos = moveToObject.transform.position;

                // Turns to 90 degrees for a target on the right and 270 for one on the left; a
                // target at the hero's own x does nothing.
                if (moveToPos.x > base.transform.position.x)
                {
                    SelfRotation(90, "RotationReady", moveToPos.x);
                    // The sentinel is reset only when the direction changes, so repeated clicks in
                    // the same direction keep the camera tracking continuous.
                    if (!moveToRight)
                    {
                        moveToRight = true;
                        moveToLeft = false;
                        oldPos = new Vector3(5000, 0, 0);
                    }
                    CurrentState = State.Walk;
                    audioManager.MusicName = AudioManager.eMusicName.Cheer;
                }
                else if (moveToPos.x < base.transform.position.x)
                {
                    SelfRotation(270, "RotationReady", moveToPos.x);
                    if (!moveToLeft)
                    {
                        moveToLeft = true;
                        moveToRight = false;
                        oldPos = new Vector3(5000, 0, 0);
                    }
                    CurrentState = State.Walk;
                    audioManager.MusicName = AudioManager.eMusicName.Cheer;
                }
            }
        }
    }

    //在两扇门上的动画
    void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.name.Contains("LeftDoor"))
        {
            // Grows the label to 1.5 over 0.1 s, after which punchScaleEnd punches its scale.
            iTween.ScaleTo(DMXLabel, ScaleToHashTable(new Vector3(1.5F, 1.5F, 1.5F), DMXLabel));
            // punchObjectType tells InvokePunch which label to wobble: 1 is DMXLabel, 2 is
            // AthleticsLabel, and 3 does nothing. The wobble starts after 2 s and repeats every 2
            // s until OnCollisionExit cancels it.
            punchObjectType = 1;
            InvokeRepeating("InvokePunch", 2, 2);
        }
        else if (collisionInfo.gameObject.name.Contains("RightDoor"))
        {
            iTween.ScaleTo(AthleticsLabel, ScaleToHashTable(new Vector3(1.5F, 1.5F, 1.5F), AthleticsLabel));
            punchObjectType = 2;
            InvokeRepeating("InvokePunch", 2, 2);
        }
    }
    void InvokePunch()
    {
        switch (punchObjectType)
        {
            case 1:
                iTween.PunchRotation(DMXLabel, new Vector3(8, 0, 8), 1F);
                break;
            case 2:
                iTween.PunchRotation(AthleticsLabel, new Vector3(8, 0, 8), 1F);
                break;
            case 3:
                break;
        }
    }
    void OnCollisionExit(Collision collisionInfo)
    {
        // Stops the repeated wobble whichever collider is left, then shrinks the matching label
        // back to 1.
        CancelInvoke("InvokePunch");
        if (collisionInfo.gameObject.name.Contains("LeftDoor"))
        {
            iTween.ScaleTo(DMXLabel, ScaleToHashTable(new Vector3(1F, 1F, 1F), DMXLabel));
        }
        else if (collisionInfo.gameObject.name.Contains("RightDoor"))
        {
            iTween.ScaleTo(AthleticsLabel, ScaleToHashTable(new Vector3(1F, 1F, 1F), AthleticsLabel));
        }
    }

    /// <summary>
    /// 平滑摄像机
    /// </summary>
    void MoveCamera()
    {
        // The camera x moves by the hero's x change since the last frame; for example, oldPos.x 3,
        // hero 3.15 and camera 10 give a camera x of 10.15.
        curHeroPos = base.transform.position;

        if (moveToRight)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(curHeroPos);
            float screenMaxX = ScreenWidth - ScreenWidth / RightMaxRatio;
            if (oldPos.x >= 5000)
            {
                oldPos = curHeroPos;
            }
            else
            {
                newPos = curHeroPos;
                // At the limit the camera stays put; the background reference is updated and the
                // parallax step below is skipped.
                if (maxCameraRightPos.x <= trCamera.position.x)
                {
                    oldbgpostion = curHeroPos;
                    return;
                }
                float x = trCamera.position.x + newPos.x - oldPos.x;
                trCamera.position = new Vector3(x, trCamera.position.y, trCamera.position.z);
                oldPos = newPos;
                curCameraPos = oldPos;
            }
        }
        else if (moveToLeft)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(curHeroPos);
            float screenMinX = ScreenWidth / RightMaxRatio;
            if (oldPos.x >= 5000)
            {
                oldPos = curHeroPos;
            }
            else
            {
                newPos = curHeroPos;
                if (maxCameraLeftPos.x >= trCamera.position.x)
                {
                    oldbgpostion = curHeroPos;
                    return;
                }
                float x = trCamera.position.x + newPos.x - oldPos.x;
                trCamera.position = new Vector3(x, trCamera.position.y, trCamera.position.z);
                oldPos = newPos;
                curCameraPos = oldPos;
            }
        }
        // The parallax runs only when the hero moved since the last update, and it also runs when
        // neither direction flag is set.
        float changeX = curHeroPos.x - oldbgpostion.x;
        if (changeX == 0)
        {
            return;
        }
        // Example: a camera at x 10 puts layer 2 at 45; with the background at 0, distanceBg2 is
        // 75 and layer 1 sits at 37.5.
        backGround1.transform.position = new Vector3(trCamera.position.x + 35, backGround1.transform.position.y, backGround1.transform.position.z);
        float distanceBg2 = backGround1.transform.position.x - backGround.transform.position.x + 30;
        backGround2.transform.position = new Vector3(backGround.transform.position.x + distanceBg2 / 2, backGround2.transform.position.y, backGround2.transform.position.z);
        oldbgpostion = curHeroPos;
    }
    //第一个门的动画
    void BeginLoadLevel()
    {
        // Reached as the oncomplete callback of the rotation to 0 degrees started in
        // MoveToDestination.
        audioManager.MusicName = AudioManager.eMusicName.Vortex;
        GameObject LoadingSceneM = Resources.Load("Prefabs/Effects/LoadingSceneMode") as GameObject;
        GameObject instantiateSceneM = Instantiate(LoadingSceneM) as GameObject;
        // Clears only the local reference to the loaded prefab; the instance has already been
        // created.
        LoadingSceneM = null;
        instantiateSceneM.GetComponent<LoadingSceneoMode>().SceneName = SceneName;
    }

    /// <summary>
    /// 让角色围绕Y轴旋转；
    /// time:时间
    /// easeType:速度曲线
    /// targetMathf:旋转完成之后执行的函数名字
    /// </summary>
    /// <param name="degreesY"></param>
    void SelfRotation(float degreesY, string targetMathf, float x)
    {
        // A 0.2 s linear turn about Y; iTween then calls the named method on this object with x as
        // its argument.
        Hashtable table = GetHashTableByDegrees(degreesY, 0.2F);
        table.Add("oncomplete", targetMathf);
        table.Add("oncompletetarget", base.gameObject);
        table.Add("oncompleteparams", x);
        iTween.RotateTo(base.gameObject, table);
    }
    /// <summary>
    /// 给hashTable赋值
    /// </summary>
    /// <param name="degreesY">旋转度数</param>
    /// <param name="time">旋转时间</param>
    /// <returns></returns>
    Hashtable GetHashTableByDegrees(float degreesY, float time)
    {
        Hashtable table = new Hashtable();
        // Every table built here uses the same tween name, selfRotation.
        table.Add("name", "selfRotation");
        table.Add("easeType", iTween.EaseType.linear);
        table.Add("rotation", new Vector3(0, degreesY, 0));
        table.Add("loopType", iTween.LoopType.none);
        table.Add("time", time);
        return table;
    }
    /// <summary>
    /// 角色z进行移动；
    /// easeType:速度曲线
    /// readyToDesin:完成之后执行的函数
    /// </summary>
    /// <param name="x"></param>
    Hashtable GetMoveHashTable(float x, string readyToDesin)
    {
        Hashtable table = new Hashtable();
        table.Add("name", "selfRotation");
        table.Add("easeType", iTween.EaseType.linear);
        table.Add("loopType", iTween.LoopType.none);
        // 550 units per 60 frames, about 9.2 units per second whatever the frame time.
        table.Add("speed", 550f / 60);
        // Keeps the current y and z so that only x changes during the walk.
        table.Add("position", new Vector3(x, base.transform.position.y, base.transform.position.z));
        table.Add("oncomplete", readyToDesin);
        table.Add("oncompletetarget", base.gameObject);
        return table;
    }
    /// <summary>    
    /// 摄像机进行平滑摄像移动；
    /// </summary>
    /// <param name="x"></param>
    Hashtable GetCameraMoveHashTable(float x)
    {
        Hashtable table = new Hashtable();
        table.Add("name", "selfRotation");
        table.Add("easeType", iTween.EaseType.linear);
        table.Add("loopType", iTween.LoopType.none);
        // A fixed camera speed of 7 units per second along x only.
        table.Add("speed", 7f);
        table.Add("position", new Vector3(x, Camera.main.transform.position.y, Camera.main.transform.position.z));
        return table;
    }
    System.Collections.Hashtable ScaleToHashTable(Vector3 targetVector, GameObject moveObj)
    {
        System.Collections.Hashtable table = new System.Collections.Hashtable();
        table.Add("easeType", iTween.EaseType.linear);
        table.Add("loopType", iTween.LoopType.none);
        table.Add("time", 0.1F);
        table.Add("scale", targetVector);
        table.Add("oncomplete", "punchScaleEnd");
        table.Add("oncompletetarget", base.gameObject);
        // The label tween runs even when the time scale is zero.
        table.Add("ignoretimescale", true);
        // Passes the label to punchScaleEnd, so one callback serves both doors.
        table.Add("oncompleteparams", moveObj);
        return table;
    }
    void punchScaleEnd(GameObject obj)
    {
        iTween.PunchScale(obj, PunchScaleHashTable());
    }
    System.Collections.Hashtable PunchScaleHashTable()
    {
        System.Collections.Hashtable table = new System.Collections.Hashtable();
        table.Add("easeType", iTween.EaseType.punch);
        table.Add("loopType", iTween.LoopType.none);
        table.Add("time", 1F);
        // Punches the scale by 0.1 on each axis over one second before it settles back.
        table.Add("amount", new Vector3(0.1F, 0.1F, 0.1F));
        table.Add("ignoretimescale", true);
        return table;
    }

    /// <summary>
    /// 玩家在没有输入一段时间后设置为休闲状态;
    /// </summary>
    void PlayerStateControl()
    {
        // 如果玩家没有操作 则startTimer为true;
        if (!Input.anyKey)
        {
            startTimer = true;
        }
        else
        {
            startTimer = false;
            noOpeartionTime = 0.0F;
        }

        if (startTimer)
        {
            // After 6 s without input the state becomes Idle; once the idle clip has finished, it
            // returns to Stand and the count restarts.
            if (noOpeartionTime >= 6.0F)
            {
                if (currentState != State.Idle)
                {
                    currentState = State.Idle;
                }
                else if (currentState == State.Idle && !animation.IsPlaying("idle"))
                {
                    currentState = State.Stand;
                    noOpeartionTime = 0.0F;
                }
            }
            else
            {
                noOpeartionTime += Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// 第1步旋转之后播放；
    /// 第2步角色移动；
    /// </summary>
    /// <param name="x"></param>
    void RotationReady(float x)
    {
        // Second step of the walk: move at a fixed speed to x, then call MoveToDestination.
        iTween.MoveTo(base.gameObject, GetMoveHashTable(x, "MoveToDestination"));
    }
    /// <summary>
    /// 第3步旋转；
    /// 播放stand动画
    /// </summary>
    void MoveToDestination()
    {
        // The final facing depends on the side of the camera centre where the hero stopped: 200
        // degrees when left of it, 160 otherwise.
        if (base.transform.position.x < trCamera.position.x)
        {
            SelfRotation(200, string.Empty, 0);
        }
        else
        {
            SelfRotation(160, string.Empty, 0);
        }
        CurrentState = State.Stand;
        moveToLeft = false;
        moveToLeft = false;
        // Local x within 5 units counts as arrival, and the checks run in order: right door, then
        // left door, then cup.
        if (Mathf.Abs(base.transform.localPosition.x - RightDoor.transform.localPosition.x) < 5)
        {
            // The right door shows a tip and clears the scene name, so no level loads.
            GlobalFunctionManager.ShowTips("程序员正在苦逼开发中", 0, UICamera.mainCamera.transform.FindChild("UIPanel"));
            SceneName = string.Empty;
        }
        else if (Mathf.Abs(base.transform.localPosition.x - LeftDoor.transform.localPosition.x) < 5)
        {
            SceneName = "MapCersorship";
            // Turns to 0 degrees and then calls BeginLoadLevel, while isLoadLevel makes Update
            // lift the hero.
            SelfRotation(0, "BeginLoadLevel", moveToPos.x);
            isLoadLevel = true;
            CurrentState = ModeSelectionSceneControl.State.Walk;
        }
        else if (Mathf.Abs(base.transform.localPosition.x - cupEgg.transform.localPosition.x) < 5)
        {
            SceneName = string.Empty;
        }

    }

    // 播放动画
    private void PlayAnimation()
    {
        switch (currentState)
        {
            case State.Stand:
                // Stand and Idle set the wrap mode on the whole component, while Walk sets it only
                // on the run clip.
                animation.CrossFade("stand");
                animation.wrapMode = WrapMode.Loop;
                animation["stand"].speed = HeroSpeed;
                break;
            case State.Walk:
                animation.CrossFade("run");
                animation["run"].wrapMode = WrapMode.Loop;
                animation["run"].speed = HeroSpeed;
                break;
            case State.Idle:
                // A near-instant 0.009 s fade; the Once mode lets IsPlaying("idle") turn false
                // when the clip ends, which PlayerStateControl checks.
                animation.CrossFade("idle", 0.009f);
                animation.wrapMode = WrapMode.Once;
                animation["idle"].speed = HeroSpeed;
                break;
            default:
                break;
        }
    }
}
