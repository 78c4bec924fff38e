/*
 * Plays an intro story by moving and zooming the camera, driven by the integer step. LateUpdate
 * runs the case for the current step. Each case either sets the next step itself, or sets step to
 * -1 and waits for an Invoke timer or an iTween completion callback to set it. Chinese and English
 * captions are queued in two string lists and shown by delayed Invoke calls. After the switch,
 * every frame clamps the camera so its view stays inside the first background's extents, and that
 * clamp also moves step from 1 to 2. The story ends, or is skipped, by clearing the first-play
 * flag, saving the settings and loading StartScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GameStoryControl : MonoBehaviour
{
    //第一张背景图片 get_frame:0
    public GameObject FirstObj;
    //主摄像机
    public Camera mCamera;
    //第二张背景图片 get_frame:1
    public GameObject SecondObj;
    //第三张背景图片 get_frame:2
    public GameObject thirdObj;
    //第四张背景图片 get_frame:3
    public GameObject forthObj;
    //蛋的集合
    public GameObject EggLine;
    //摄像机的目标移动点
    public GameObject targetPos1;
    public GameObject targetPos2;
    public GameObject targetPos3;
    UIImageButton skipButton;
    //图片左下角和右上角的世界坐标
    private Vector3 bgLeftBottom = new Vector3(0, 0, 0);
    private Vector3 bgRightUp = new Vector3(0, 0, 0);
    //UILabel
    private UILabel label = new UILabel();
    private UILabel EnglishLabel = new UILabel();
    //UI坐标系的左下角和右上角坐标 
    private Vector3 cameraLBPos = new Vector3(0, 0, 0);
    private Vector3 cameraRUPos = new Vector3(0, 0, 0);
    /// <summary>
    /// These three are refreshed only at the end of each LateUpdate, so cases 2, 7 and 9 and
    /// ColorComplete1 work with the previous frame's camera corners and center.
    /// </summary>
    private Vector3 cameraCenterPos = new Vector3(0, 0, 0);
    private float CenterUDDistance;//屏幕中点与y轴方向的距离
    private float CenterLRDistance;//屏幕中点与x轴方向距离
    //标记下一步要执行的方法
    private int step;
    //标记是否显示了字体
    private bool isONeShowLabel = false;
    //记录消失的显示字体个数
    private List<string> labelString = new List<string>();
    /// <summary>
    /// Both lists hold captions waiting for their delayed ShowLabel or ShowLabel2 call. Each call
    /// shows and removes index 0, so text appears in queue order when later entries are scheduled
    /// no sooner than earlier ones, as in case 12 with delays 0 then 2.
    /// </summary>
    private List<string> EnglishLabelString = new List<string>();
    private Color color;
    // Use this for initialization
    void Start()
    {
        //屏幕常亮
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //查找主摄像机
        if (mCamera == null)
        {
            // Falls back to Camera.main when no camera is assigned in the Inspector.
            mCamera = Camera.main;
        }
        if (FirstObj == null)
        {
            // Falls back to a child named First under this object.
            FirstObj = transform.FindChild("First").gameObject;
        }
        //获取第一张背景图片的左下角和右上角世界坐标
        Bounds bounds = FirstObj.GetComponent<MeshFilter>().mesh.bounds;
        // The mesh's x and z extents become the screen x and y extents, scaled by localScale. For
        // example, localScale.x 64 and bounds.max.x 5 give bgRightUp.x = 64 * 5 / 2 = 160 after
        // the halving below. The result is symmetric around the world origin, because FirstObj's
        // position is not used.
        bgLeftBottom = new Vector3(-FirstObj.transform.localScale.x * bounds.max.x
        , -FirstObj.transform.localScale.z * bounds.max.z, 0);
        bgRightUp = new Vector3(FirstObj.transform.localScale.x * bounds.max.x
        , FirstObj.transform.localScale.z * bounds.max.z, 0);
        bgLeftBottom /= 2;//默认为图片大小的 +- 4倍，所以需要/2
        bgRightUp /= 2;
        //查找lable
        label = UICamera.mainCamera.transform.FindChild("Anchor/Panel/Label").GetComponent<UILabel>();
        //查找EnglishLabel
        EnglishLabel = UICamera.mainCamera.transform.FindChild("Anchor/Panel/English").GetComponent<UILabel>();
        //查找跳过按钮
        skipButton = UICamera.mainCamera.transform.FindChild("TopRightAnchor/Panel/SkipButton").GetComponent<UIImageButton>();
        // Skip can be pressed during any step and leaves the story at once.
        UIEventListener.Get(skipButton.gameObject).onClick = SkipTheGameStory;//添加点击事件
    }
    //跳过游戏剧情
    void SkipTheGameStory(UnityEngine.GameObject button) {
        // Serializes the whole setting object with isFirstPlay cleared, saves it locally under
        // GameSettting.Name, then loads StartScene synchronously.
        GlobalDataManager.gameSetting.isFirstPlay = false;
        string GameSettingStr = GlobalFunctionManager.gamesettingToString(GlobalDataManager.gameSetting);
        GlobalFunctionManager.saveLocalData(GameSettting.Name, GameSettingStr);
        Application.LoadLevel("StartScene");
    }
    //显示字体
    private void InvokeLabel(string labelstr, float time)
    {
        Debug.Log(labelstr);
        // Queues the text and schedules ShowLabel after time seconds. An empty string clears the
        // caption when its turn comes.
        labelString.Add(labelstr);
        this.Invoke("ShowLabel", time);
    }
    private void ShowLabel()
    {
        // Shows the oldest queued caption, whichever pending ShowLabel timer fires first.
        label.text = labelString[0];
        labelString.RemoveAt(0);
    }

    //显示字体
    private void InvokeEnglishLabel(string labelstr, float time)
    {
        Debug.Log(labelstr);
        // Uses the same queue mechanism as InvokeLabel, but for the English label through
        // ShowLabel2.
        EnglishLabelString.Add(labelstr);
        this.Invoke("ShowLabel2", time);
    }
    private void ShowLabel2()
    {
        EnglishLabel.text = EnglishLabelString[0];
        EnglishLabelString.RemoveAt(0);
    }
    // Update is called once per frame
    void LateUpdate()
    {
        // A case that waits sets step to -1, which matches no case. This stops the case from
        // running again next frame and scheduling duplicate timers or tweens, and only the clamp
        // below runs until a callback sets a new step.
        switch (step)
        {
            case 0:
                {
                    // Fires only once, because isONeShowLabel blocks repeats while the camera
                    // keeps zooming out by 0.5 per frame.
                    if (labelString.Count <= 0 && !isONeShowLabel)
                    {
                        isONeShowLabel = true;
                        InvokeLabel("雨后的清晨，虾米和好朋友企鹅在沙滩上快乐的嬉戏着", 3);
                        InvokeEnglishLabel("The morning after the rain, dried shrimp and good friend penguin happy to play on the beach.", 3);
                    }
                    // Zoom-out speed example: starting at size 200, it takes 241 frames to pass
                    // 320.
                    mCamera.orthographicSize += 0.5f; if (mCamera.orthographicSize > 320)
                    {
                        mCamera.orthographicSize = 320;

                        step = -1;
                        // Even with delay 0, InvokeToStep1 runs on a later frame, so step stays -1
                        // until then.
                        InvokeRunMethf("InvokeToStep1", 0);
                    }


                    break;
                }
            case 1://跳转到下一个画面
                {
                    // Pans right 3 units per frame. The change to step 2 happens in the clamp
                    // below, when the view's right edge passes bgRightUp.x.
                    mCamera.transform.Translate(new Vector3(3f, 0f, 0));

                    break;
                }
            case 2://缩小镜头
                {
                    // Zooms in by 1 per frame until below 150. Starting from 320, that takes 171
                    // frames.
                    mCamera.orthographicSize -= 1f; if (mCamera.orthographicSize < 150)
                    {
                        mCamera.orthographicSize = 150;
                        InvokeRunMethf("InvokeToStep3", 1);
                        step = -1;
                    }
                    // Keeps the view's right edge on the background's right edge while the view
                    // narrows, using last frame's corner values.
                    mCamera.transform.position = new Vector3(bgRightUp.x + (cameraCenterPos.x - cameraRUPos.x), mCamera.transform.position.y, mCamera.transform.position.z);
                    break;
                }
            case 3://缩小镜头的下一步

                {
                    step = -1;
                    InvokeLabel("", 0);
                     InvokeEnglishLabel("", 0);
                    // Flies the camera to targetPos1 with linear easing at iTween speed 800.
                    // complete3 shows a caption and sets step 4 on arrival.
                    iTween.MoveTo(mCamera.gameObject, GetMoveHashTable(targetPos1.transform.position, "complete3", 800f));


                    break;
                }
            case 4:
                {
                    step = -1;
                    // Holds for 2 seconds, then InvokeToStep5 stops the egg blinking and fades out
                    // the first background.
                    InvokeRunMethf("InvokeToStep5", 2);
                    break;
                }
            case 5://下一个画面 
                {
                    step = -1;
                    // Re-arms the one-shot caption flag for case 6.
                    isONeShowLabel = false;
                    mCamera.transform.position = new Vector3(targetPos2.transform.position.x, targetPos2.transform.position.y, mCamera.transform.position.z);

                    // Fades SecondObj to full alpha over 1 second, and ColorComplete2 then sets
                    // step 6.
                    iTween.ColorTo(SecondObj, GetColorHTByType(1, "ColorComplete2", new Color(1, 1, 1, 1)));
                    break;
                }

            case 6:
                {
                    if (!isONeShowLabel)
                    {
                        isONeShowLabel = true;
                        InvokeLabel("啊！螃蟹和海龟偷走了企鹅蛋！", 0);
                         InvokeEnglishLabel("Ah! Crabs and turtles stole a penguin egg!", 0);
                    }
                    // Step 7 follows directly, in the next frame.
                    step = 7;
                    break;
                }
            case 7://放大
                {
                    // Zooms out by 1 and pans right 2 units per frame at the same time.
                    mCamera.orthographicSize += 1f; mCamera.transform.Translate(new Vector3(2f, 0f, 0));
                    if (mCamera.orthographicSize > 320)
                    {
                        mCamera.orthographicSize = 320;

                        InvokeLabel("", 0f);
                         InvokeEnglishLabel("", 0f);
                        // Step 9 keeps panning at the capped size.
                        step = 9;
                    }

                    //移动到最终位置判断
                    if (mCamera.transform.position.x > (targetPos3.transform.position.x - (cameraRUPos.x - cameraCenterPos.x)))
                    {
                        // This check runs after the zoom check, so reaching the stop point in the
                        // same frame replaces step 9 with 10. The stop x is targetPos3.x minus
                        // half the view width. For example, targetPos3.x 900 and half width 300
                        // put the camera center at 600, with the view's right edge on targetPos3.
                        step = 10;
                        mCamera.transform.position = new Vector3(targetPos3.transform.position.x - (cameraRUPos.x - cameraCenterPos.x), mCamera.transform.position.y, mCamera.transform.position.z);

                    }

                    break;
                }
            case 8:
                {

                    break;
                }
            case 9://下一个画面
                {
                    mCamera.transform.Translate(new Vector3(2f, 0f, 0));
                    //移动到最终位置判断
                    if (mCamera.transform.position.x > (targetPos3.transform.position.x - (cameraRUPos.x - cameraCenterPos.x)))
                    {
                        // Uses the same stop rule as case 7.
                        step = 10;
                        mCamera.transform.position = new Vector3(targetPos3.transform.position.x - (cameraRUPos.x - cameraCenterPos.x), mCamera.transform.position.y, mCamera.transform.position.z);

                    }
                    break;
                }
            case 10://第二张图消失
                {
                    step = -1;
                    InvokeLabel("", 0);
                    InvokeEnglishLabel("", 0f);
                    // Fades SecondObj to alpha 0 after clearing the captions. ColorComplete3 then
                    // recenters the camera and sets step 11.
                    iTween.ColorTo(SecondObj, GetColorHTByType(1, "ColorComplete3", new Color(1, 1, 1, 0)));
                    break;
                }
            case 11:
                {
                    step = -1;
                    // Fades thirdObj in, and ColorComplete4 sets step 12.
                    iTween.ColorTo(thirdObj, GetColorHTByType(1, "ColorComplete4", new Color(1, 1, 1, 1)));
                    break;
                }
            case 12:
                {
                    step = -1;
                    InvokeLabel("可怜的企鹅，伤心的哭着", 0);
                     InvokeEnglishLabel("Poor penguins, sad crying.", 0);
                    InvokeLabel("虾米努力的安慰着企鹅，发誓一定要帮企鹅将蛋一一找回", 2);
                     InvokeEnglishLabel("Dried shrimp to comfort the penguins, vowed to bring the penguin egg back one by one.", 2);
                    // Shows two caption pairs 2 seconds apart. InvokeComplete5 at 4 seconds then
                    // clears them and fades thirdObj out, which leads to step 13.
                    InvokeRunMethf("InvokeComplete5", 4);
                    break;
                }
            case 13:
                {
                    step = -1;
                    // Fades forthObj in, and ColorComplete6 sets step 14.
                    iTween.ColorTo(forthObj, GetColorHTByType(1, "ColorComplete6", new Color(1, 1, 1, 1)));
                    break;
                }
            case 14:
                {
                    step = -1;
                    InvokeLabel("经过努力，虾米寻找到了螃蟹和海龟的藏身之地", 0);
                     InvokeEnglishLabel("Through the efforts, shrimp found crabs and turtles hiding place.", 0);
                    InvokeLabel("一场激烈的扯蛋之争即将展开……", 2);
                     InvokeEnglishLabel("A fierce battle over the pull egg is imminent…", 2);
                    // Loads StartScene 3 seconds after this step starts, which is 1 second after
                    // the second caption pair.
                    InvokeRunMethf("InvokeLoadLevel", 3);
                    break;
                }

        }


        #region 摄像机移动的范围计算
        // Viewport (0,0) and (1,1) map to the world corners of the visible rectangle. The center
        // minus a corner is half the view size, which is used to shift the camera so that its edge
        // sits on the background edge. For example, background left -250, center -200 and left
        // edge -260 give a half width of 60 and a new center x of -190.
        cameraLBPos = mCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));//mian camera左下角的世界坐标
        cameraRUPos = mCamera.ViewportToWorldPoint(new Vector3(1, 1, 1));//右上角的世界坐标
        cameraCenterPos = mCamera.transform.position;
        if (cameraLBPos.x < bgLeftBottom.x)
        {
            mCamera.transform.position = new Vector3(bgLeftBottom.x + (cameraCenterPos.x - cameraLBPos.x), mCamera.transform.position.y, mCamera.transform.position.z);
        }
        if (cameraLBPos.y < bgLeftBottom.y)
        {
            mCamera.transform.position = new Vector3(mCamera.transform.position.x, bgLeftBottom.y + (cameraCenterPos.y - cameraLBPos.y), mCamera.transform.position.z);

        }
        if (cameraRUPos.x > bgRightUp.x)
        {
            // Reaching the right edge during the pan ends step 1: it queues the next caption pair
            // and starts the zoom-in of step 2.
            if (step == 1)
            {
                InvokeLabel("咦~~螃蟹和海龟躲在旁边，像在预谋着什么", 0);
                 InvokeEnglishLabel("Yi? Crabs and turtles hide beside, like in planned something!", 0);
                step = 2;
            }
            mCamera.transform.position = new Vector3(bgRightUp.x + (cameraCenterPos.x - cameraRUPos.x), mCamera.transform.position.y, mCamera.transform.position.z);
        }

        if (cameraRUPos.y > bgRightUp.y)
        {
            mCamera.transform.position = new Vector3(mCamera.transform.position.x, bgRightUp.y - (cameraCenterPos.y - cameraLBPos.y), mCamera.transform.position.z);

        }

        #endregion
    }
    //重复执行函数
    void invokeRepMethf()
    {
        // Toggles EggLine on each call. InvokeToStep3 repeats this every 0.2 seconds, making
        // EggLine blink until InvokeToStep5 cancels it.
        if (EggLine.activeSelf)
            EggLine.SetActive(false);
        else
            EggLine.SetActive(true);
    }
    //加载重复执行函数加载函数
    void InvokeRunMethf(string methfStr, float time)
    {
        // Delegates to MonoBehaviour.Invoke, so methfStr must name a method on this component.
        this.Invoke(methfStr, time);
    }
    void InvokeLoadLevel()
    {
        // Persists settings the same way as SkipTheGameStory, but loads the scene asynchronously.
        GlobalDataManager.gameSetting.isFirstPlay = false;
        string GameSettingStr = GlobalFunctionManager.gamesettingToString(GlobalDataManager.gameSetting);
        GlobalFunctionManager.saveLocalData(GameSettting.Name, GameSettingStr);
        Application.LoadLevelAsync("StartScene");
    }
    void InvokeToStep1()
    {
        // Clears both captions after 1 second, while the pan of step 1 starts at once.
        InvokeLabel("", 1);
        InvokeEnglishLabel("", 1);
        step = 1;
    }

    void InvokeToStep3()
    {
        // Hides the child named Egg and starts the EggLine blinking before the camera flight of
        // step 3.
        transform.FindChild("Egg").gameObject.SetActive(false);
        this.InvokeRepeating("invokeRepMethf", 0, 0.2f);
        step = 3;
    }
    void InvokeToStep5()
    {
        this.CancelInvoke("invokeRepMethf");
        InvokeLabel("", 0);
         InvokeEnglishLabel("", 0);
        // ColorComplete1 runs when this 1-second fade ends.
        iTween.ColorTo(FirstObj, GetColorHTByType(1, "ColorComplete1", new Color(1, 1, 1, 0)));
    }

    void InvokeComplete5()
    {
        InvokeLabel("", 0);
         InvokeEnglishLabel("", 0);
        iTween.ColorTo(thirdObj, GetColorHTByType(1, "ColorComplete5", new Color(1, 1, 1, 0)));
    }
    #region ColorHashtable  

    /// <summary>
    /// Builds iTween MoveTo arguments: linear easing, no looping, and a speed instead of a fixed
    /// duration. readyToDesin is the method name iTween calls on this object when the move ends.
    /// </summary>
    Hashtable GetMoveHashTable(Vector3 targetpos, string readyToDesin, float speed)
    {
        Hashtable iTweenHt = new Hashtable();
        iTweenHt.Add("easeType", iTween.EaseType.linear);//速度变化动画类型
        iTweenHt.Add("loopType", iTween.LoopType.none);
        iTweenHt.Add("speed", speed);
        iTweenHt.Add("position", targetpos);
        iTweenHt.Add("oncomplete", readyToDesin);
        iTweenHt.Add("oncompletetarget", this.gameObject); return iTweenHt;

    }

    void complete3()
    {
        InvokeLabel("好像虾米和企鹅还没发现他们", 0);
         InvokeEnglishLabel("Like the small shrimp and penguins have not found them", 0);

        step = 4;
    }
    /// <summary>
    /// Builds iTween ColorTo arguments that tween to color over time seconds, then call the method
    /// named readyToDesin on this object.
    /// </summary>
    Hashtable GetColorHTByType(float time, string readyToDesin, Color color)
    {
        Hashtable iTweenHt = new Hashtable();
        iTweenHt.Add("easeType", iTween.EaseType.linear);//速度变化动画类型 
        iTweenHt.Add("color", color);
        iTweenHt.Add("loopType", iTween.LoopType.none);
        iTweenHt.Add("time", time);
        iTweenHt.Add("oncompletetarget", this.gameObject); iTweenHt.Add("oncomplete", readyToDesin);
        return iTweenHt;
    }

    void ColorComplete1()
    {
        step = 5;
        mCamera.orthographicSize = 200;
        // Sets size 200 and moves the camera so its right edge lines up with the background's,
        // using last frame's corners.
        mCamera.transform.position = new Vector3(bgRightUp.x + (cameraCenterPos.x - cameraRUPos.x), mCamera.transform.position.y, mCamera.transform.position.z);
    }

    void ColorComplete2()
    {
        step = 6;
    }

    void ColorComplete3()
    {
        // Recenters the camera on the world origin before the third background fades in.
        mCamera.transform.position = new Vector3(0, 0, mCamera.transform.position.z);
        step = 11;
    }

    void ColorComplete4()
    {
        step = 12;

    }
    void ColorComplete5()
    {
        step = 13;
    }
    void ColorComplete6()
    {
        step = 14;

    }



    #endregion

}
