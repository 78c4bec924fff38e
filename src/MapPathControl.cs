/*
 * Moves a hero figure across a stage-select map and opens the stage window when he arrives. Start
 * either sets up a tutorial scene or loads (or seeds) the saved stage list, spawns the hero prefab
 * for the current player, and places the hero, the camera and the selection marker. A tap handled
 * in Update picks a stage node, and StartMove builds a route by following each node's PathEditer
 * parentNode links. iTween then walks the hero one node per leg, and each leg's oncomplete calls
 * CompleteMove, which starts the next leg or, once pathArray is empty, stands the hero, pans the
 * camera and has LoadLevel show the window. pathArray, nextReachPos, curStandObject and
 * targetStandObject are shared by all these methods and must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MapPathControl : MonoBehaviour
{

    /// <summary>
    /// Index 0 is the state icon of the stage the hero stands on and index 1 is the icon of a
    /// starred stage, so at least two textures are needed.
    /// </summary>
    public Texture2D[] texture2D;
    /// <summary>
    /// Start replaces whatever is assigned here with a newly instantiated map prefab in both of its
    /// branches.
    /// </summary>
    public GameObject heroObj;

    private GameObject selectEffect;
    private Animation ani;
    /// <summary>
    /// A first tap sets this flag and opens a 0.5 second window in DoubleClickSpan. A second tap on
    /// the same targetStandObject inside that window jumps straight there.
    /// </summary>
    private bool isClick = false;
    private float DoubleClickSpan;
    //动画标准速度
    private float aniASpeed = 0.25f;
    /// <summary>
    /// Walking speed handed to iTween, in world units per second for each leg. The camera pan at
    /// the end uses 500 instead.
    /// </summary>
    private float MoveSpeed = 200f;
    /// <summary>
    /// Nodes still to walk, in order. The node the current tween heads to is removed as soon as its
    /// tween starts, so this list holds only the legs after it.
    /// </summary>
    private List<GameObject> pathArray = new List<GameObject>();
    private List<GameObject> GoldBoxPath = new List<GameObject>();

    /// <summary>
    /// The node the hero last stood on. During a walk it is the node he left, and CompleteMove
    /// moves it forward one node per leg.
    /// </summary>
    private GameObject curStandObject;
    /// <summary>
    /// The final node of the current route, chosen by the latest tap.
    /// </summary>
    private GameObject targetStandObject;
    /// <summary>
    /// The node the running tween heads to. StartMove plans every new route from here, so a re-tap
    /// mid-walk continues from the node ahead.
    /// </summary>
    private GameObject nextReachPos;
    private Ray ray;
    private RaycastHit hitInfo;
    /// <summary>
    /// Set true when a walk ends. Update ignores taps while it is true, and this class never sets
    /// it back to false.
    /// </summary>
    public static bool isFinishMove = false;
    /// <summary>
    /// Position at the start of the current leg. CompleteMove uses it to work out the heading the
    /// hero just walked.
    /// </summary>
    private Vector3 oldPos = new Vector3(0, 0, 0);
    private Vector3 curPos = new Vector3(0, 0, 0);
    /// <summary>
    /// Heading that RotateByVector measures turns against. It is reset to screen-down before each
    /// first leg and after arrival.
    /// </summary>
    private Vector3 currentVector = Vector3.down;
    /// <summary>
    /// Spawn rotation of the hero. It is restored before each tap and on arrival so the relative
    /// turns from RotateByVector do not pile up.
    /// </summary>
    private Vector3 orgEulerAngles = new Vector3(0, 0, 0);

    // Use this for initialization
    void Start()
    {
        // The tutorial branch loads no stage progress. Stand node and target are both the
        // NewbieGuide child, and nextReachPos stays unset.
        if (GlobalDataManager.gameSetting.isTutorial)
        {
            //载入指引界面
            UnityEngine.Object newbieGuide = Resources.Load("Prefabs/NewbieGuide/UI_MC_Newbie") as GameObject;
            GameObject newbieGuideObj = (GameObject)GameObject.Instantiate(newbieGuide);
            // Assigning a parent keeps the world scale, so the local scale is set back to 1 under
            // the UIPanel.
            newbieGuideObj.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
            newbieGuideObj.transform.localScale = new Vector3(1, 1, 1);
            newbieGuide = null;

            string playerPrefab = "player_Map_01";
            // Maps the battle character to its map prefab and animation speed factor. Any other
            // name keeps player_Map_01 and the field default of 0.25.
            switch (GlobalDataManager.CurrentUser.CurrentPlayer.Name)
            {
                case "player_battle_01":
                    playerPrefab = "player_Map_01";
                    aniASpeed = 0.25f;
                    break;
                case "player_battle_02":
                    playerPrefab = "player_Map_02";
                    aniASpeed = 0.5f;
                    break;
                case "player_battle_03":
                    playerPrefab = "player_Map_03";
                    aniASpeed = 0.5f;
                    break;
                case "player_battle_04":
                    playerPrefab = "player_Map_04";
                    aniASpeed = 0.75f;
                    break;
            }
            GameObject heroObjPrefab = Utils.loadObject("Prefabs/Core", playerPrefab) as GameObject;
            heroObj = GameObject.Instantiate(heroObjPrefab) as GameObject;

            Transform NGNode = this.transform.FindChild("NewbieGuide");
            curStandObject = NGNode.gameObject;
            NGNode.gameObject.SetActive(true);

            // The hero stands 50 units right of the node on x. The same offset is applied after
            // every arrival so he does not cover the node marker.
            heroObj.transform.position = NGNode.position;
            heroObj.transform.position = new Vector3(heroObj.transform.position.x + 50, heroObj.transform.position.y, heroObj.transform.position.z);
            targetStandObject = curStandObject;

            ani = heroObj.GetComponent<Animation>();
            PlayAnimationBuName("stand", WrapMode.Loop);

            // The camera keeps the node's x and y and sits at z -1500. Every camera placement in
            // this class uses that depth.
            Camera.main.transform.position = new Vector3(NGNode.transform.position.x + 50, NGNode.transform.position.y, -1500);
            selectEffect = GameObject.Find("xuanze_guanka");
            // The selection marker is always placed at z 214 over the chosen node.
            selectEffect.transform.position = new Vector3(targetStandObject.transform.position.x, targetStandObject.transform.position.y, 214);

        }
        else
        {

            GlobalDataManager.gHasShowFish = false;
            GlobalDataManager.g_isPause = false;
            //初始化审查过关数据
            if (GlobalDataManager.CPassData == null || GlobalDataManager.CPassData.Count <= 0)
            {
                string tempStr = GlobalFunctionManager.getLocalDataByKey(CensorshipPassData.name);
                if (string.IsNullOrEmpty(tempStr))
                {
                    CensorshipPassData temp = new CensorshipPassData();
                    temp.Id = 1;
                    temp.StarLevel = 0;
                    GlobalDataManager.CPassData.Add(temp);
                    string tempStrLocal = GlobalFunctionManager.CensorshipPassDataListToString(GlobalDataManager.CPassData);
                    GlobalFunctionManager.saveLocalData(CensorshipPassData.name, tempStrLocal);
                }
                else
                {
                    GlobalDataManager.CPassData = GlobalFunctionManager.StringToCensorshipPassDataList(tempStr);
                }
            }
            // NeverSleep keeps the screen from dimming while the map is open.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            string playerPrefab = "player_Map_01";
            switch (GlobalDataManager.CurrentUser.CurrentPlayer.Name)
            {
                case "player_battle_01":
                    playerPrefab = "player_Map_01";
                    aniASpeed = 0.25f;
                    break;
                case "player_battle_02":
                    playerPrefab = "player_Map_02";
                    aniASpeed = 0.5f;
                    break;
                case "player_battle_03":
                    playerPrefab = "player_Map_03";
                    aniASpeed = 0.5f;
                    break;
                case "player_battle_04":
                    playerPrefab = "player_Map_04";
                    aniASpeed = 0.75f;
                    break;
            }
            GameObject heroObjPrefab = Utils.loadObject("Prefabs/Core", playerPrefab) as GameObject;
            heroObj = GameObject.Instantiate(heroObjPrefab) as GameObject;

            selectEffect = GameObject.Find("xuanze_guanka");

            // initAllCPassData must run first because it sets curStandObject and
            // targetStandObject, which initAllData reads.
            initAllCPassData();
            initAllData();
        }

        //导航页跳转引导过来时直接跳转到开启新关卡
        if (GlobalDataManager.isMCShowOpenLevel)
        {
            GlobalDataManager.isMCShowOpenLevel = false;
            CompleteMove();
        }
    }

    //初始化所有关卡数据
    void initAllCPassData()
    {

        // A zero-star entry is the unlocked but unplayed stage and becomes the stand node, the
        // next node and the target. If several have zero stars, the last one in the list wins.
        // Every starred stage gets the cleared icon, its path line if it has one, and its stars.
        int totalStar = 0;
        foreach (CensorshipPassData temp in GlobalDataManager.CPassData)
        {
            Transform node = this.transform.FindChild("Node" + temp.Id);
            if (temp.StarLevel == 0)
            {
                curStandObject = node.gameObject;
                nextReachPos = curStandObject;
                targetStandObject = curStandObject;
            }
            else
            {
                if (node.FindChild("Msg/MapLine") != null)
                {
                    node.FindChild("Msg/MapLine").gameObject.SetActive(true);
                }
                node.FindChild("Msg/State").gameObject.SetActive(true);
                node.FindChild("Msg/State").renderer.material.mainTexture = texture2D[1];
                // The loop counts down from the star level. For example, StarLevel 3 turns on
                // Star3, Star2 and Star1.
                for (int i = temp.StarLevel; i > 0; i--)
                {
                    node.FindChild("Msg/Star/Star" + i).gameObject.SetActive(true);
                }
                totalStar += temp.StarLevel;
            }
        }
        //关卡过关数据设置成就
        bool isInsert = false;
        int id = 0;
        // Only an exact total counts. For example, 15 stars selects entry 1, while 14 or 16 stars
        // add nothing. The record is built each time this runs with a matching total.
        switch (totalStar)
        {
            case 3: id = 0; isInsert = true; break;
            case 15: id = 1; isInsert = true; break;
            case 25: id = 2; isInsert = true; break;
            case 35: id = 3; isInsert = true; break;
            case 50: id = 4; isInsert = true; break;
            case 60: id = 5; isInsert = true; break;
        }
        if (isInsert)
        {
            AchievementData achieveAll = new AchievementData();
            achieveAll.Id = id;
            // The id indexes the parallel AchievementData2 arrays, so each of them needs at least
            // six entries.
            achieveAll.awardCount = GlobalDataManager.AchievementData2_awardCount[id];
            achieveAll.canGet = true;
            achieveAll.Describe = GlobalDataManager.AchievementData2_Describe[id];
            achieveAll.isGet = false;
            achieveAll.Name = GlobalDataManager.AchievementData2_Name[id];
            achieveAll.requrtCount = GlobalDataManager.AchievementData2_requrtCount[id];
            achieveAll.Type = 2;
            GlobalFunctionManager.AddAchievementDataToLocalString(achieveAll);

        }


    }

    void initAllData()
    {
        // initAnimationSpeed multiplies the clip speeds, so it must run only once for each spawned
        // hero.
        ani = heroObj.GetComponent<Animation>();
        curStandObject.transform.FindChild("Msg/State").renderer.material.mainTexture = texture2D[0];
        orgEulerAngles = heroObj.transform.localEulerAngles;
        initAnimationSpeed(aniASpeed);


        // When returning from a stage, node names are 1-based and gCurCensorshipId is 0-based. For
        // example, an id of 4 puts the hero on Node5, matching the minus one in CompleteMove.
        if (GlobalDataManager.isComefromNormal)
        {
            GlobalDataManager.isComefromNormal = false;

            heroObj.transform.position = GameObject.Find("Node" + (GlobalDataManager.gCurCensorshipId + 1)).transform.position;
            Camera.main.transform.position = new Vector3(heroObj.transform.position.x, heroObj.transform.position.y, -1500);
            curStandObject = GameObject.Find("Node" + (GlobalDataManager.gCurCensorshipId + 1)).gameObject;
            nextReachPos = curStandObject;
            // targetStandObject still holds the zero-star node from initAllCPassData, so after
            // half a second InvokeOpenLevel walks the hero from the stage he returned from to the
            // newly opened one.
            if (GlobalDataManager.isOpenNewLevel)
            {
                GlobalDataManager.isOpenNewLevel = false;
                Invoke("InvokeOpenLevel", 0.5f);
            }
            else
            {
                // Path lines and icons of starred stages were turned on in initAllCPassData, and
                // this turns them on for zero-star stages. The target is then reset to where the
                // hero stands.
                foreach (CensorshipPassData temp in GlobalDataManager.CPassData)
                {
                    Transform node = this.transform.FindChild("Node" + temp.Id);
                    if (temp.StarLevel == 0)
                    {
                        if (node.FindChild("Msg/MapLine") != null)
                        {
                            node.FindChild("Msg/MapLine").gameObject.SetActive(true);
                        }
                        node.FindChild("Msg/State").gameObject.SetActive(true);
                    }
                }
                heroObj.transform.position = new Vector3(heroObj.transform.position.x + 50, heroObj.transform.position.y, heroObj.transform.position.z);
                targetStandObject = curStandObject;
                PlayAnimationBuName("stand", WrapMode.Loop);
                selectEffect.transform.position = new Vector3(targetStandObject.transform.position.x, targetStandObject.transform.position.y, 214);
            }
        }
        else
        {
            // On a fresh entry the hero starts on the zero-star stage, whose path line and icon
            // are turned on here.
            if (targetStandObject.transform.FindChild("Msg/MapLine") != null)
            {
                targetStandObject.transform.FindChild("Msg/MapLine").gameObject.SetActive(true);
            }
            targetStandObject.transform.FindChild("Msg/State").gameObject.SetActive(true);
            heroObj.transform.position = curStandObject.transform.position;
            selectEffect.transform.position = new Vector3(curStandObject.transform.position.x, curStandObject.transform.position.y, 214);
            heroObj.transform.position = new Vector3(heroObj.transform.position.x + 50, heroObj.transform.position.y, heroObj.transform.position.z);
            Camera.main.transform.position = new Vector3(heroObj.transform.position.x, heroObj.transform.position.y, -1500);
            PlayAnimationBuName("stand", WrapMode.Loop);
        }
    }

    void InvokeOpenLevel()
    {
        // The sequence is timed: the effect plays now, the stage icon appears 0.5 s later, and the
        // marker moves and the walk starts 1.0 s later.
        UnityEngine.Object newEffect = Resources.Load("Prefabs/Effects/OpenNewLevelEffect") as GameObject;
        GameObject effectObj = (GameObject)GameObject.Instantiate(newEffect);
        effectObj.transform.position = new Vector3(targetStandObject.transform.position.x, targetStandObject.transform.position.y, -100);
        EffectHelper.play(effectObj);
        Invoke("showLevelIcon", 0.5f);
        Invoke("ShowLevelPos", 1.0f);
    }

    void showLevelIcon()
    {
        targetStandObject.transform.FindChild("Msg/State").gameObject.SetActive(true);
    }

    void ShowLevelPos()
    {
        selectEffect.transform.position = new Vector3(targetStandObject.transform.position.x, targetStandObject.transform.position.y, 214);
        if (targetStandObject.transform.FindChild("Msg/MapLine") != null)
        {
            targetStandObject.transform.FindChild("Msg/MapLine").gameObject.SetActive(true);
        }
        // pathArray is still empty here, so the route is planned only from nextReachPos to the new
        // stage.
        StartMove(targetStandObject);
    }

    void initAnimationSpeed(float speed)
    {
        // Speeds are multiplied in place. Calling this twice with 0.5 would leave each clip at a
        // quarter of its speed. The clips must be named stand and run.
        ani["stand"].speed *= speed;
        ani["run"].speed *= speed;
    }


    void PlayAnimationBuName(string Name, WrapMode wrapMode)
    {
        ani.CrossFade(Name);
        ani.wrapMode = wrapMode;
    }

    void Update()
    {
        // Taps act on release of the left button, and only while the map camera is not being
        // dragged and no walk has finished.
        if (Input.GetMouseButtonUp(0) && !MapCameraControl.DrogingCamera && !isFinishMove)
        {
            // The first ray goes through the UI camera. A hit on the 2dUI layer means the tap
            // belongs to the interface and is not passed on to the map.
            ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitInfo))
            {
                if (hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("2dUI"))
                {
                    return;
                }
            }

            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // A tapped collider is expected two levels below a node (for example Node3, then Msg,
            // then State), so its grandparent is treated as the node.
            if (Physics.Raycast(ray, out hitInfo))
            {
                GameObject collisionGameObj = hitInfo.collider.gameObject;

                if (collisionGameObj.transform.parent != null && collisionGameObj.transform.parent.parent != null)
                {
                    GameObject tempNodeObj = collisionGameObj.transform.parent.parent.gameObject;
                    if (tempNodeObj.name.Length > 4 && tempNodeObj.name.Substring(0, 4).Equals("Node"))
                    {
                        // Only stages present in CPassData, meaning unlocked ones, respond to
                        // taps. Others return without moving the marker.
                        int cPassId = int.Parse(tempNodeObj.name.Substring(4));
                        bool isHas = false;
                        foreach (CensorshipPassData temp in GlobalDataManager.CPassData)
                        {
                            if (temp.Id.Equals(cPassId))
                            {
                                isHas = true;
                                break;
                            }
                        }

                        if (!isHas)
                        {
                            return;
                        }

                        heroObj.transform.localEulerAngles = orgEulerAngles;
                        if (isClick && tempNodeObj.Equals(targetStandObject))
                        {
                            DoubleClickSpan = 0;
                            isClick = false;

                            Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.UIClick;
                            //跳转
                            JumpToTarget(tempNodeObj);
                            return;
                        }
                        else
                        {
                            isClick = true;
                            DoubleClickSpan = 0.5f;

                            Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.UIClick;

                            selectEffect.transform.position = new Vector3(tempNodeObj.transform.position.x, tempNodeObj.transform.position.y, 214);

                            // Tapping the stage the hero stands on finishes at once. StartMove
                            // then finds the same index and returns without adding a path. While
                            // he walks, nextReachPos is ahead of curStandObject, the stage he left.
                            if (tempNodeObj.transform.position.Equals(curStandObject.transform.position) && nextReachPos == curStandObject)
                            {
                                CompleteMove();
                            }
                            // The old route is dropped so that StartMove appends a fresh one,
                            // planned from the node the hero is heading to.
                            pathArray.Clear();
                            StartMove(tempNodeObj);
                        }
                    }
                }
            }
        }

        // The countdown also runs on the tap's own frame. Once the span reaches zero or below, the
        // next tap counts as a first tap again.
        if (isClick)
        {
            if (DoubleClickSpan <= 0)
            {
                isClick = false;
            }
            else
            {
                DoubleClickSpan -= Time.deltaTime;
            }
        }
    }

    private void JumpToTarget(GameObject targetNodeObj) //跳到目标节点（双击功能）
    {
        pathArray.Clear();
        // Stops the hero's running leg by its tween name, then puts him on the node. With all
        // three node fields set to it and the route empty, CompleteMove runs the arrival branch.
        iTween.StopByName(heroObj, "MoveToTarget");
        heroObj.transform.position = targetNodeObj.transform.position;

        targetStandObject = targetNodeObj;
        nextReachPos = targetNodeObj;
        curStandObject = targetNodeObj;

        CompleteMove();
    }



    private void StartMove(GameObject NodeObj)
    {
        // Node names are Node followed by a number and an optional underscore suffix. The number
        // before the underscore orders the stages. If the target's number equals that of
        // nextReachPos and the name has no suffix, the method returns with no route.
        targetStandObject = NodeObj;
        GameObject tempTargetObj;
        GameObject tempNextPos = nextReachPos;
        string targetPos = targetStandObject.name.Substring(4);
        string nextPosPos = tempNextPos.name.Substring(4);

        int tempPos = int.Parse(targetPos.Split('_')[0]);
        int tempNext = int.Parse(nextPosPos.Split('_')[0]);
        // Going back: walk the parent links from nextReachPos until the parent is the target. For
        // example, with parents Node5 to Node4 to Node3 and a target of Node3, the route is Node4
        // then Node3.
        if (tempPos < tempNext)
        {
            GameObject tempGameObjectA = tempNextPos;
            PathEditer tempPathEditorA = tempGameObjectA.GetComponent<PathEditer>();

            while (tempPathEditorA.parentNode != null && !tempPathEditorA.parentNode.Equals(targetStandObject))
            {
                tempGameObjectA = tempPathEditorA.parentNode;
                pathArray.Add(tempGameObjectA);
                tempPathEditorA = tempGameObjectA.GetComponent<PathEditer>();
            }

            pathArray.Add(targetStandObject);

        }
        else if (tempPos > tempNext)
        {
            // Going forward: collect from the target up its parents until the parent is
            // nextReachPos, then reverse. For example, from Node3 to Node5 this gives Node5 and
            // Node4, reversed to Node4 then Node5.
            tempTargetObj = targetStandObject;
            pathArray.Add(tempTargetObj);
            PathEditer tempPathEditor = tempTargetObj.GetComponent<PathEditer>();

            // If a parent chain ends (parentNode is null) before reaching the stop node, the loop
            // stops and every node gathered so far becomes the route.
            while (tempPathEditor.parentNode != null && !tempPathEditor.parentNode.Equals(tempNextPos))
            {
                tempTargetObj = tempPathEditor.parentNode;
                pathArray.Add(tempTargetObj);
                tempPathEditor = tempTargetObj.GetComponent<PathEditer>();
            }

            pathArray.Reverse();
        }
        else if (tempPos == tempNext && nextPosPos.Split('_').Length > 1)
        {
            GameObject tempGameObject = tempNextPos;
            PathEditer tempPathEditor = tempGameObject.GetComponent<PathEditer>();

            while (tempPathEditor.parentNode != null && !tempPathEditor.parentNode.Equals(targetStandObject))
            {
                tempGameObject = tempPathEditor.parentNode;
                pathArray.Add(tempGameObject);
                tempPathEditor = tempGameObject.GetComponent<PathEditer>();
            }

            pathArray.Add(targetStandObject);
        }
        else
        {
            return;
        }

        // Starts the first leg: the run clip plays, the hero turns relative to screen-down, and
        // the tween's oncomplete chains into CompleteMove for the remaining nodes.
        PlayAnimationBuName("run", WrapMode.Loop);
        nextReachPos = pathArray[0];
        currentVector = Vector3.down;
        RotateByVector(pathArray[0]);
        oldPos = heroObj.transform.position;
        Hashtable ht = GetMoveHashTable(MoveSpeed, "CompleteMove", pathArray[0].transform.position);
        iTween.MoveTo(heroObj, ht);
        pathArray.RemoveAt(0);

    }

    private GameObject GetPathByChild(List<GameObject> pathArray, GameObject currentNode)
    {
        if (currentNode == null)
        {
            return null;
        }

        if (currentNode.Equals(targetStandObject))
        {
            return currentNode;
        }

        PathEditer tempPathEditor = currentNode.GetComponent<PathEditer>();

        if (tempPathEditor.ChildNode != null && tempPathEditor.ChildNode.Length > 0)
        {
            foreach (GameObject tempChild in tempPathEditor.ChildNode)
            {
                if (tempChild.Equals(currentNode))
                {
                    return null;
                }
                if (GetPathByChild(pathArray, tempChild) != null)
                {
                    pathArray.Add(currentNode);
                }

            }
        }
        return null;

    }


    void RotateByVector(GameObject tPathObj)
    {
        oldPos = heroObj.transform.position;
        curPos = tPathObj.transform.position;
        // The dot product gives the cosine of the turn, and Acos times 57.29578 turns radians into
        // degrees. The sign of the cross product's z picks the side in the XY plane.
        float dot = Vector3.Dot(currentVector, (curPos - oldPos).normalized);
        Vector3 cross = Vector3.Cross(currentVector, (curPos - oldPos).normalized);
        float angleByDot = Mathf.Acos(dot) * 57.29578f;
        if (cross.z < 0)
        {
            angleByDot *= -1;
        }
        else
        {
            angleByDot *= 1;
        }

        // The turn is about local Y and is added to the current rotation. For example, heading
        // down with the next node to the right, the dot is 0 and the cross z is +1, giving 90 and
        // a turn of 270.
        heroObj.transform.Rotate(new Vector3(0, (360 - angleByDot), 0));
    }

    void CompleteMove()
    {

        // Arrival: the hero stands at the target, isFinishMove blocks taps, and the camera tweens
        // at speed 500 to the hero. The camera's oncomplete is LoadLevel, not another leg.
        if (pathArray == null || pathArray.Count <= 0)
        {
            nextReachPos = targetStandObject;
            curStandObject = targetStandObject;
            PlayAnimationBuName("stand", WrapMode.Loop);
            heroObj.transform.localEulerAngles = orgEulerAngles;

            isFinishMove = true;
            // The camera goal is taken before the hero gets his +50 x offset, so the camera
            // centres on the node itself.
            Vector3 tempPos = new Vector3(heroObj.transform.position.x, heroObj.transform.position.y, -1500);
            heroObj.transform.position = new Vector3(curStandObject.transform.position.x + 50, curStandObject.transform.position.y, curStandObject.transform.position.z);

            Hashtable ht = GetMoveHashTable(500f, "LoadLevel", tempPos);
            iTween.MoveTo(Camera.main.gameObject, ht);
            currentVector = Vector3.down;
            // Stores the 0-based stage id. For example, Node7 becomes 6, which initAllData turns
            // back into Node7 on return.
            GlobalDataManager.gCurCensorshipId = int.Parse(targetStandObject.name.Substring(4)) - 1;
            return;
        }
        else
        {
            // The heading of the leg just finished becomes the new reference, so each turn is
            // relative to the way the hero was walking.
            currentVector = (heroObj.transform.position - oldPos).normalized;
            RotateByVector(pathArray[0]);
            oldPos = heroObj.transform.position;

            // The node just reached becomes the stand node, and the front of the route becomes the
            // next node before it is removed.
            curStandObject = nextReachPos;
            nextReachPos = pathArray[0];

            Hashtable ht = GetMoveHashTable(MoveSpeed, "CompleteMove", pathArray[0].transform.position);
            iTween.MoveTo(heroObj, ht);
            pathArray.RemoveAt(0);
        }

    }

    void LoadLevel()
    {
        // Runs when the camera pan ends. It shows the stage window found under the UI camera's
        // UIPanel.
        SelCensorshipWindowControl selCensorshipWindow = UICamera.mainCamera.transform.FindChild("UIPanel/MapCensorshipInterface").GetComponent<SelCensorshipWindowControl>();
        selCensorshipWindow.ISShow = true;
    }

    private Hashtable GetMoveHashTable(float speed, string readyToDesin, Vector3 position)
    {
        // The duration comes from speed and distance, so 400 units at 200 per second take 2 s.
        // Every tween here carries the name MoveToTarget and calls the named method on this
        // object.
        Hashtable ht = new Hashtable();

        ht.Add("name", "MoveToTarget");
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("loopType", iTween.LoopType.none);
        ht.Add("speed", speed);
        ht.Add("position", position);
        ht.Add("oncomplete", readyToDesin);
        ht.Add("oncompletetarget", this.gameObject);

        return ht;
    }
}
