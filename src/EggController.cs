/*
 * Handles a prop that the player's claw touches and then flies it to its target. On a collision
 * that the global catch block allows, it finds this object's Prop in
 * GlobalDataManager.curSceneProp by the "Name_Id" key. It applies that prop type's effects and,
 * for props that are kept, parents the object to the claw container. Update then waits until the
 * player leaves the catching state and starts two chained iTween flights: first to the locator
 * bone, then along an arc to targetGameObject. On landing, ParaCurveMoveComplete settles combos,
 * the gift fish and achievements, and destroys the object. The object named gPropContainerName
 * acts as the template whose public fields every other prop copies at Start.
 */
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;



public class EggController : MonoBehaviour
{
    public enum State
    {
        Stand,//站立
        Catched,//被捡起
        ThrowAway,//被抛出
        None
    };
    /// <summary>
    /// The "EggContainer" child of the player's claw. Caught props are parented and snapped here,
    /// and the bomb and poison effects are placed at its position.
    /// </summary>
    public GameObject tongEmpty;
    public GameObject m_FishEggObject;
    /// <summary>
    /// Only its child "Bone01" is used, as the target of the first flight leg.
    /// </summary>
    public GameObject locator_mod;

    private float maxDistance = 24f;
    private float currentDistance;

    /// <summary>
    /// Starts at Stand, the enum's first value. A collision sets it to Catched, and Update sets it
    /// back to Stand once it has handled the catch, so that branch runs once per catch.
    /// </summary>
    private State currentState;
    /// <summary>
    /// Copied from the container at Start and set true on collision. Update needs both this and
    /// State.Catched before it acts.
    /// </summary>
    public bool hadCatched;

    /// <summary>
    /// End point of the second flight leg. The arc's apex is placed halfway to it along x.
    /// </summary>
    public GameObject targetGameObject;
    public float speed = 0.5f;

    private float distanceToTarget;
    private Vector3 targetPos;
    private Quaternion startRotation;
    private PlayerController player;
    /// <summary>
    /// True for eggs, treasure boxes and any default-branch prop that is not a stone. On landing it
    /// chooses between growing the combo and resetting it to zero.
    /// </summary>
    private bool isCatchValuable;
    /// <summary>
    /// Set only when the prop is kept on the claw. The landing code reads it even after
    /// curCatchProp has moved on to a later catch.
    /// </summary>
    private Prop catchProp;

    private bool move = true;

    void Awake()
    {
        // Only the container object resolves the claw container here. Every other prop gets
        // tongEmpty by copying it from the container in InitAllDefaultValue, so that copy relies
        // on the container's Awake having run.
        if (gameObject.name.Equals(GlobalDataManager.gPropContainerName))
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
            tongEmpty = player.m_tong.transform.FindChild("EggContainer").gameObject;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Every instance, the container included, looks up the player by its "Player" tag.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        InitAllDefaultValue();
    }

    //初始化默认值
    private void InitAllDefaultValue()
    {
        // Non-container props copy the container's public fields once. Changes made to the
        // container after this Start are not picked up.
        if (!gameObject.name.Equals(GlobalDataManager.gPropContainerName))
        {
            EggController ec = GameObject.Find(GlobalDataManager.gPropContainerName).GetComponent<EggController>();
            // Looks up the EggController on this same object, so the fields below are written onto
            // this prop.
            EggController curPropController = gameObject.GetComponent<EggController>();
            curPropController.tongEmpty = ec.tongEmpty;
            curPropController.m_FishEggObject = ec.m_FishEggObject;
            curPropController.locator_mod = ec.locator_mod;
            curPropController.hadCatched = ec.hadCatched;
            curPropController.targetGameObject = ec.targetGameObject;
            curPropController.speed = ec.speed;

        }

    }
    // Update is called once per frame
    void Update()
    {
        // The flight waits until the player is no longer in the catching state. Setting the state
        // back to Stand at the end makes this branch run once per catch.
        if (currentState == State.Catched && hadCatched && player.currentState != PlayerController.playerState.catching)
        {
            // Bombs and poison shells set curCatchProp to null, so for them only the catch block
            // and the player's hadCatch are released and nothing flies.
            if (GlobalDataManager.curCatchProp != null)
            {
                MoveToLocatorCenter();
            }
            else {
                GlobalDataManager.Block_IsCatchEgg = false;
                player.hadCatch = false;
            }
            currentState = State.Stand;
        }
    }


    void OnCollisionEnter(Collision collisionInfo)
    {
        // Any collision passes this check; the other collider is not inspected. A catch is refused
        // while another catch is in progress, while the player already holds something, or while
        // reachMax is set.
        if (!GlobalDataManager.Block_IsCatchEgg && !player.hadCatch && !player.reachMax)
        {
            // Set at once so that other props hit in the same physics step are ignored. It is
            // cleared again in MoveToLocatorCenter or in Update.
            GlobalDataManager.Block_IsCatchEgg = true;
            bool isPlayerCatch = false;
            /*Step1: collider to catched*/
            currentState = State.Catched;
            /*Step2: Changed the hadCaught*/
            player.hadCatch = true;
            hadCatched = true;

            /* 销毁被抓起来的Prop*/
            for (int i = 0; i < GlobalDataManager.curSceneProp.Count; i++)
            {
                Prop curprop = GlobalDataManager.curSceneProp[i];
                string name = curprop.Name + "_" + curprop.Id;

                if (gameObject.name.Equals(name))
                {
                    switch (curprop.propType)
                    {
                        #region 不同道具的处理
                        case PropType.egg:
                            {
                                isPlayerCatch = true;
                                //捡到蛋的音效
                                Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.CatchEgg;
                                // The player's slowdown comes from the prop's catchSpeed. A
                                // treasure box, by contrast, leaves slowSpeedPercent as it was.
                                player.slowSpeedPercent = curprop.catchSpeed;
                                GlobalDataManager.curCatchProp = curprop;
                                transform.parent = tongEmpty.transform;
                                transform.position = new Vector3(tongEmpty.transform.position.x, tongEmpty.transform.position.y, tongEmpty.transform.position.z);
                                isCatchValuable = true;
                                // Only an egg worth exactly 500 opens the hero dialog. It shows
                                // one of three lines picked by Utils.random(0, 3) and sets the
                                // dialog's TimerEnable span to 4.
                                if (curprop.worth == 500) {
                                    UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").gameObject.SetActive(true);
                                    UILabel label = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero/Label").GetComponent<UILabel>();
                                    string[] str = { "哇哇，大虾（侠），好身手啊，猴子请来的？", "猴晒雷，你太棒了，亲！", "很不负责任的告诉你：你简直就是我的偶像！" };
                                    int tmpId = Utils.random(0, 3);
                                    label.text = str[tmpId];
                                    UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").GetComponent<TimerEnable>().TimeSpan = 4;
                                }
                            }
                            break;
                        case PropType.bomb:
                            {
                                Camera.main.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.Bomb;
                                // Clearing curCatchProp sends Update down its release branch
                                // instead of starting a flight.
                                GlobalDataManager.curCatchProp = null;
                                Object bombEffect = Utils.loadObject("Prefabs/Effects", "prop_bomb");
                                GameObject bomb = (GameObject)Instantiate(bombEffect);
                                bomb.transform.position = tongEmpty.transform.position;
                                player.comboAttackTimes = 0;
                                //Destory the props within the bomb's worth as range
                                DestoryPropInDestance(curprop.worth);
                                Destroy(gameObject);
                            }
                            break;
                        // A shell is not kept. It applies a fixed 0.3 slowdown, plays the poison
                        // effects on the claw and resets the combo.
                        case PropType.Hepet:
                            {
                                Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.Poisoning;
                                isPlayerCatch = false;
                                UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").gameObject.SetActive(true);
                                UILabel label = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero/Label").GetComponent<UILabel>();
                                string[] str = { "哟，这是含笑半步颠吗，你怎么不用“射”线！", "请认准：《虾扯蛋》解毒丸。", "别碰那东西哦~我想你一定中毒了吧！" };
                                int tmpId = Utils.random(0, 3);
                                label.text = str[tmpId];
                                UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").GetComponent<TimerEnable>().TimeSpan = 4;
                                GlobalDataManager.curCatchProp = null;
                                player.slowSpeedPercent = 0.3f;
                                //添加碰到贝壳死特效
                                EffectHelper.play(transform.FindChild("beike").gameObject);
                                //添加贝壳死效果
                                Object poisonEffect = Utils.loadObject("Prefabs/Effects", "beikeDu");
                                GameObject hepetDu = (GameObject)Instantiate(poisonEffect);
                                hepetDu.transform.position = tongEmpty.transform.position;
                                hepetDu.transform.parent = tongEmpty.transform;// 钳子子对象
                                EffectHelper.play(hepetDu);
                                // 连续次数设置为0
                                player.comboAttackTimes = 0;
                                // Returning here skips the list removal below, so the shell's
                                // entry stays in curSceneProp and its object stays in the scene.
                                return;
                            }

                        case PropType.TreasureBox:
                            {
                                Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.Crisp;
                                isPlayerCatch = true;
                                GlobalDataManager.curCatchProp = curprop;
                                transform.parent = tongEmpty.transform;
                                transform.position = new Vector3(tongEmpty.transform.position.x, tongEmpty.transform.position.y, tongEmpty.transform.position.z);
                                isCatchValuable = true;
                            }
                            break;
                        default:
                            {   //捡到点东西的音效                         
                                Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.CatchOther;

                                isPlayerCatch = true;
                                player.slowSpeedPercent = curprop.catchSpeed;
                                GlobalDataManager.curCatchProp = curprop;
                                transform.parent = tongEmpty.transform;
                                transform.position = new Vector3(tongEmpty.transform.position.x, tongEmpty.transform.position.y, tongEmpty.transform.position.z);
                                // Stones are caught and flown like other props but never count as
                                // valuable, and they reset the combo at once.
                                if (curprop.propType != PropType.stone)
                                {
                                    isCatchValuable = true;
                                }
                                else
                                {
                                    player.comboAttackTimes = 0;

                                }
                                // curCensorshipCatchZZ is counted on catch, not on landing. The
                                // pearl achievement check later reads this count.
                                if (curprop.propType == PropType.pearl)
                                {
                                    // 累加珍珠
                                    player.curCensorshipCatchZZ++;
                                }
                                #region 新手引导
                                // In the tutorial, catching a stone advances the newbie panel's
                                // Step by one. Outside it, two stone worths trigger dialogs.
                                if(GlobalDataManager.gameSetting.isTutorial){
                                    //如果是新手  抓起石头，进入下一步
                                    if(curprop.propType == PropType.stone){
                                        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().isNewbieguide = false;
                                        UICamera.mainCamera.transform.FindChild("UIPanel/TutoriaPanel(Clone)").GetComponent<UICensorshipNewbieControl>().Step++;
                                    }

                                }else{
                                    // 捡到低分过光蛋
                                    if (curprop.worth == 50 && curprop.propType == PropType.stone)
                                    {
                                        UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").gameObject.SetActive(true);
                                        UILabel label1 = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero/Label").GetComponent<UILabel>();
                                        string[] str = { "你丫的这是什么蛋，扯到我蛋疼！", "你就使劲扯吧，来个炸弹炸一下啊！", "拔萝卜，拔萝卜，嘿哟，嘿哟拔…" };
                                        int tmpId = Utils.random(0, 3);
                                        label1.text = str[tmpId];
                                        UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").GetComponent<TimerEnable>().TimeSpan = 4;
                                        // Invoke calls the method by its string name after 2
                                        // seconds, so renaming that method silently breaks the
                                        // reply.
                                        Invoke("InvokeRunMonsterDialog1",2);
                                    }

                                    if (curprop.worth == 35 && curprop.propType == PropType.stone)
                                    {
                                        // isCatchMidStone toggles on each stone worth 35. The
                                        // first such catch only sets it; the second clears it and
                                        // plays the hero line, then the monster at 2 s and the
                                        // hero again at 4 s.
                                        if (GlobalDataManager.isCatchMidStone)
                                        {
                                            GlobalDataManager.isCatchMidStone = false;
                                            //上  2号
                                            UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").gameObject.SetActive(true);
                                            UILabel label1 = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero/Label").GetComponent<UILabel>();
                                            string[] str = { "好吧，我就知道你是故意的！", "一阵风吹了吧，我受不了你不扯蛋！", "我能要求换只虾吗？实在不行把我换了！" };
                                            int tmpId = Utils.random(0, 3);
                                            label1.text = str[tmpId];
                                            UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").GetComponent<TimerEnable>().TimeSpan = 4;
                                            Invoke("InvokeRunMonsterDialog2", 2);
                                            Invoke("InvokeRunHeroDialog2", 4);
                                        }
                                        else {
                                            GlobalDataManager.isCatchMidStone = true;
                                        }
                                   
                                    }
                                }
                               
                                #endregion
                            }
                            break;
                    }
                    #endregion
                    // Kept props lose these motion components so that only the claw parent and the
                    // later flights move them.
                    if (isPlayerCatch)
                    {
                        catchProp = curprop;
                        if (GetComponent<PropMotionManager>() != null)
                            Destroy(GetComponent<PropMotionManager>());

                        if (GetComponent<MicroDriftCointrol>() != null)
                            Destroy(GetComponent<MicroDriftCointrol>());

                        if (GetComponent<iTween>() != null)
                            Destroy(GetComponent<iTween>());

                    }
                    // The prop is removed whether it was kept or it was a bomb, so the same entry
                    // cannot match a second time.
                    GlobalDataManager.curSceneProp.Remove(curprop);

                    break;
                }
            }
        }
    }

    #region 新手引导
    // 升级提示
    void InvokeRunMonsterDialog1() {
        // Reached only through Invoke from the worth-50 stone dialog. It shows one of three
        // monster lines for a span of 4.
        UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Monster").gameObject.SetActive(true);
        UILabel label = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Monster/Label").GetComponent<UILabel>();
        string[] str = { "哈哈，逗比的2人组。", "滚蛋，滚蛋，想抢蛋回去，没门！", "为什么你的眼神有种蛋蛋的忧伤。"};
        int tmpId = Utils.random(0, 3);
        label.text = str[tmpId];
        UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Monster").GetComponent<TimerEnable>().TimeSpan = 4;
    }
    void InvokeRunMonsterDialog2()
    {
        // Reached only through Invoke 2 seconds after the second worth-35 stone.
        UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Monster").gameObject.SetActive(true);
        UILabel label = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Monster/Label").GetComponent<UILabel>();
        string[] str = { "你是我的小呀小苹果...", "如果在干掉我之前不先学会扯蛋，那么后果很严重！", "蛋碎是一种境界，扯蛋的世界你不懂。" };
        int tmpId = Utils.random(0, 3);
        label.text = str[tmpId];
        UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Monster").GetComponent<TimerEnable>().TimeSpan = 4;
    }
    void InvokeRunHeroDialog2()
    {
        // Reached only through Invoke 4 seconds after the second worth-35 stone. The line is
        // fixed, with no random choice.
        UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").gameObject.SetActive(true);
        UILabel label = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero/Label").GetComponent<UILabel>();
        label.text = "策划老哥，我能要求大侠（虾）吗";
        UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Hero").GetComponent<TimerEnable>().TimeSpan = 4;
    }

    #endregion

    /// <summary>
    /// Every child of the prop container within the given distance is destroyed and taken out of
    /// the scene list, so a revive does not bring it back; a distance of
    /// exactly 0 is skipped so the bomb object itself is spared. With a bomb worth 5, anything
    /// closer than 5 units goes.
    /// </summary>
    private void DestoryPropInDestance(float distance)
    {
        Transform propContainer = GameObject.Find(GlobalDataManager.gPropContainerName).transform;

        for (int i = 0; i < propContainer.childCount; i++)
        {
            // Distance is measured from this bomb object to each child of the prop container.
            float curdis = Vector3.Distance(transform.position, propContainer.GetChild(i).position);
            if (curdis < distance && curdis != 0)
            {
                // 销毁 爆炸范围内的道具
                GlobalDataManager.curSceneProp.RemoveAll(p => (p.Name + "_" + p.Id) == propContainer.GetChild(i).name);
                // Unity defers Destroy to the end of the frame, so childCount and the child
                // indices stay stable while the loop runs.
                Destroy(propContainer.GetChild(i).gameObject);
            }
        }
    }

    private void MoveToLocatorCenter()
    {
        // Releasing the block and the player's hadCatch here lets the claw catch again while this
        // object is still flying.
        GlobalDataManager.Block_IsCatchEgg = false;
        // Removing the collider stops the flying object from firing OnCollisionEnter again.
        Destroy(gameObject.GetComponent<SphereCollider>());
        player.hadCatch = false;
        transform.parent = null;
        // The bone's position is read once, so the first flight goes to where the bone was at this
        // moment. iTween calls SendParaCurve by name when it arrives.
        Hashtable ht = GetHashTableByType(0, 30f, locator_mod.transform.FindChild("Bone01").gameObject, null);
        ht.Add("oncomplete", "SendParaCurve");
        iTween.MoveTo(gameObject, ht);
    }

    private void SendParaCurve()
    {
        // The apex sits halfway along x and 1.5 above the current height, with z kept. For
        // example, at (0, 2, z) with the target at x = 10, the apex is (5, 3.5, z).
        float calculatePosX = (gameObject.transform.position.x + targetGameObject.transform.position.x) / 2;
        float calculatePosY = gameObject.transform.position.y + 1.5f;

        Vector3 tmppos = new Vector3(calculatePosX, calculatePosY, gameObject.transform.position.z);

        Vector3[] path = new Vector3[2] { tmppos, targetGameObject.transform.position };
        // Type 1 sends the two points as an iTween path at speed 50. Its completion calls
        // ParaCurveMoveComplete by name.
        Hashtable ht = GetHashTableByType(1, 50f, null, path);
        ht.Add("oncomplete", "ParaCurveMoveComplete");
        iTween.MoveTo(gameObject, ht);
    }

    private void ParaCurveMoveComplete()
    {

        // A valuable landing raises both counters. Every other landing, stones included, resets
        // comboAttackTimes to zero.
        if (isCatchValuable)
        {
            isCatchValuable = false;
            player.comboAttackTimes++;
            player.comboAttackBarTimes++;
            UIEffectManager.ComboCount = player.comboAttackTimes;
            // In "SuperScene" the combo still counts, but the gift fish and achievements are
            // skipped.
            if(!GlobalDataManager.ChangeSceneName.Equals("SuperScene")){

                // The gift fish appears only when the combo is exactly 4, and only once while
                // gHasShowFish stays false. Its prefab is "buffer_" followed by Utils.random(1,
                // 5).
                if (player.comboAttackTimes == 4 && !GlobalDataManager.gHasShowFish)
                {
                    GlobalDataManager.gHasShowFish = true;
                    // 展示礼物
                    int fishIndex = Utils.random(1, 5);
                    Object fishPrefab = Utils.loadObject("Prefabs/Props", "buffer_" + fishIndex);
                    GameObject fish = (GameObject)Instantiate(fishPrefab);
                    fish.name = "buffer_" + fishIndex;
                    Transform fishdialog = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/Fish");
                    fishdialog.gameObject.SetActive(true);
                    fishdialog.GetComponent<FishCoolingTime>().IsShowFish = true;
                    fishdialog.GetComponent<FishCoolingTime>().fishObject = fish;
                }

                int tmpAchievementType = 0;
                bool tmpWillSave = false;
                // Combos of exactly 8, 12 and 15 map to achievements 0, 1 and 2. These indexes
                // select entries of the GlobalDataManager achievement arrays.
                switch (player.comboAttackTimes)
                {
                    case 8:
                        tmpAchievementType = 0;
                        tmpWillSave = true;
                        break;
                    case 12:
                        tmpAchievementType = 1;
                        tmpWillSave = true;
                        break;
                    case 15:
                        tmpAchievementType = 2;
                        tmpWillSave = true;
                        break;
                    default:
                        break;
                }
                if (tmpWillSave)
                {
                    //完成第一个扯蛋霸主技能---存储到本地 并且弹窗显示信息
                    Debug.Log("完成扯蛋霸技，连续抓起" + player.comboAttackTimes + "个");
                    AchievementData adata = new AchievementData();
                    adata.Id = tmpAchievementType;
                    adata.awardCount = GlobalDataManager.AchievementData1_awardCount[tmpAchievementType];
                    adata.canGet = true;
                    adata.Describe = GlobalDataManager.AchievementData1_Describe[tmpAchievementType];
                    adata.isGet = false;
                    adata.Name = GlobalDataManager.AchievementData1_Name[tmpAchievementType];
                    adata.requrtCount = GlobalDataManager.AchievementData1_requrtCount[tmpAchievementType];
                    adata.Type = 1;
                    GlobalFunctionManager.AddAchievementDataToLocalString(adata);
                }

                // Achievement 3 fires when the pearl that brings the count to exactly 5 lands; later
                // landings, pearls or not, do not fire it again.
                if (catchProp.propType == PropType.pearl && player.curCensorshipCatchZZ == 5)
                {
                    tmpAchievementType = 3;
                    //完成第一个扯蛋霸主技能---存储到本地 并且弹窗显示信息
                    Debug.Log("完成扯蛋霸技，连续抓起5个珍珠");
                    AchievementData adata = new AchievementData();
                    adata.Id = tmpAchievementType;
                    adata.awardCount = GlobalDataManager.AchievementData1_awardCount[tmpAchievementType];
                    adata.canGet = true;
                    adata.Describe = GlobalDataManager.AchievementData1_Describe[tmpAchievementType];
                    adata.isGet = false;
                    adata.Name = GlobalDataManager.AchievementData1_Name[tmpAchievementType];
                    adata.requrtCount = GlobalDataManager.AchievementData1_requrtCount[tmpAchievementType];
                    adata.Type = 1;
                    GlobalFunctionManager.AddAchievementDataToLocalString(adata);
                }
            }
        }
        else
        {
            player.comboAttackTimes = 0;

        }
        // From a bar count of 4 upward, beginToAdd is set. It is not cleared here.
        if (player.comboAttackBarTimes > 3)
        {
            player.beginToAdd = true;
        }


        // The prop kept at this object's own catch: the claw may catch again during the flight,
        // which changes or clears curCatchProp.
        UIEffectManager.WorthValue = catchProp.worth;
        // This destroys the object, but Unity defers the destruction, so the scale and nestProp
        // lines below still run.
        SendMessageToFishMove();
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        GlobalDataManager.nestProp.Add(catchProp);
    }

    void SendMessageToFishMove()
    {
        // Sets a static flag on PetController before destroying this prop.
        PetController.g_beginTranslatePower = true;
        Destroy(gameObject);
    }


    /// <summary>
    /// Type 0 with a target adds a "position" snapshot, and type 1 with a path adds "path". Any
    /// other combination adds neither, so iTween gets no destination. Easing is always linear, with
    /// no loop.
    /// </summary>
    Hashtable GetHashTableByType(int type, float speed, GameObject targetObject, Vector3[] pathArray)
    {
        Hashtable iTweenhashTable = new Hashtable();
        iTweenhashTable.Add("easeType", iTween.EaseType.linear);

        if (type == 0 && targetObject != null)
            iTweenhashTable.Add("position", targetObject.transform.position);
        else if (type == 1 && pathArray != null)
            iTweenhashTable.Add("path", pathArray);

        iTweenhashTable.Add("loopType", iTween.LoopType.none);
        iTweenhashTable.Add("speed", speed);
        return iTweenhashTable;
    }

}
