/*
 * Sets up and resets a level scene: Awake loads the level configuration from XML when the global
 * list is empty, then calls restart. restart clears the old props and temporary global state,
 * spawns the hero and pet, builds the level's prop list and monster, places the props under the
 * props container, and sets the background on non-super levels. Start then labels the level,
 * freezes time for the countdown on normal levels, and begins reading the prop-introduction XML
 * for props seen for the first time. IntroduceProp later moves that parsed data into
 * GlobalDataManager.PropIntroduceDataList. Most shared state lives in GlobalDataManager
 * (curSceneProp, prSceneProp, PropIntroduceDataList, gCurCensorshipId), and props are matched to
 * scene children through names of the form "Name_Id".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;



public class CensorshipController : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector. InitChangeBg switches on one of these four effects by the level's
    /// background type: this one for type 3, HaiDi for 4, SenLin for 1 and ShaTan for 2.
    /// </summary>
    public GameObject BingHeEffect;
    public GameObject HaiDiEffect;
    public GameObject SenLinEffect;
    public GameObject ShaTanEffect;
    /// <summary>
    /// Shown only for background types 1 to 3. Its "Head" and "Body" children get that background's
    /// textures.
    /// </summary>
    public GameObject IslandObj;


    /// <summary>
    /// Set in Awake, so it holds the most recently awakened controller. getInstance reads it.
    /// </summary>
    private static CensorshipController instance;

    /// <summary>
    /// Replaced in restart by the object from Utils.getpropListByCensorshipID, so this initial
    /// value only matters before restart runs.
    /// </summary>
    private Censorship censorship = new Censorship();
    /// <summary>
    /// Found by the name in GlobalDataManager.gPropContainerName. Every spawned prop is parented
    /// here, and the delete routines find props among its children by their "Name_Id" names.
    /// </summary>
    private GameObject PropsContainer;
    /// <summary>
    /// Set by restart (true on normal levels, false after the super scene or in it) and read once
    /// in Start to decide whether to freeze time.
    /// </summary>
    private bool needToCountDown;
    /// <summary>
    /// 道具资源中的预设文件
    /// </summary>
    private string url = "Prefabs/Props";
    /// <summary>
    /// 道具出现的名字列表
    /// 有相应的飞行道具引导
    /// </summary>
    private List<string> PIDNameList = new List<string>();
    /// <summary>
    /// XML中的道具飞行引导数据
    /// </summary>
    private List<PropIntroduceData> NewPropList = new List<PropIntroduceData>();
    /// <summary>
    /// 重生后需要删除的道具名
    /// </summary>
    private List<string> rebornDeletePropstr = new List<string>();


    /// <summary>
    /// The setter replaces the level data, but a later restart overwrites it again.
    /// </summary>
    public  Censorship Censorship
    {
        get { return censorship; }
        set { censorship = value; }
    }

    //得到当前对象
    public static CensorshipController getInstance()
    {
        // Awake stores the scene's controller in the static field. With no controller in the scene
        // it returns a fresh MonoBehaviour built with new, not attached to any GameObject.
        if (instance == null)
        {
            // The object built here is not stored in instance, so each call without a scene
            // controller yields a different object. Its inspector fields and PropsContainer are
            // unset.
            return new CensorshipController();
        }
        else
        {
            return instance;
        }
    }

    //初始化海底,岛屿动画
    private void InitChangeBg(int censorshipID)
    {
         
        // censorshipBgIndex is indexed by level id, and its value picks the background. For
        // example, an entry of 2 hides the deep sea, shows the island with the ShaTan effect and
        // the "dj1" textures. Values other than 1 to 4 match no case and change nothing.
        int BgType = GlobalDataManager.censorshipBgIndex[censorshipID];
        Texture2D headTexture = null;
        Texture2D bodyTexture = null;
        switch (BgType)
        {
            case 1:
                // The deep-sea background is hidden only for the island types 1 to 3; type 4
                // leaves it as it is.
                GameObject.Find("BackGround/Deepsea").SetActive(false);
                IslandObj.SetActive(true);
                SenLinEffect.SetActive(true);
          
            	// Textures whose names end in "-1" go on the island's Head renderer and those
            	// ending in "-2" go on Body.
            	headTexture = Utils.loadObject("UI/DynamicLoad", "sl1-1") as Texture2D;
            bodyTexture = Utils.loadObject("UI/DynamicLoad", "sl1-2") as Texture2D;
            IslandObj.transform.FindChild("Body").renderer.material.mainTexture = bodyTexture;
            IslandObj.transform.FindChild("Head").renderer.material.mainTexture = headTexture;
                // The water-surface collider is enabled for the island backgrounds and disabled
                // for the deep-sea type 4.
                GameObject.Find("WaterSurface").GetComponent<BoxCollider>().enabled = true;
                break;
            case 2:
                GameObject.Find("BackGround/Deepsea").SetActive(false);
                IslandObj.SetActive(true);
                ShaTanEffect.SetActive(true);
            	
           headTexture = Utils.loadObject("UI/DynamicLoad", "dj1-1") as Texture2D;
            bodyTexture = Utils.loadObject("UI/DynamicLoad", "dj1-2") as Texture2D;
            IslandObj.transform.FindChild("Body").renderer.material.mainTexture = bodyTexture;
            IslandObj.transform.FindChild("Head").renderer.material.mainTexture = headTexture;
                GameObject.Find("WaterSurface").GetComponent<BoxCollider>().enabled = true;
                break;
            case 3:
                GameObject.Find("BackGround/Deepsea").SetActive(false);
                IslandObj.SetActive(true);
                BingHeEffect.SetActive(true);
          headTexture = Utils.loadObject("UI/DynamicLoad", "bh1-1") as Texture2D;
            bodyTexture = Utils.loadObject("UI/DynamicLoad", "bh1-2") as Texture2D;
            IslandObj.transform.FindChild("Body").renderer.material.mainTexture = bodyTexture;
            IslandObj.transform.FindChild("Head").renderer.material.mainTexture = headTexture;
                GameObject.Find("WaterSurface").GetComponent<BoxCollider>().enabled = true;
                break;
            case 4:
                HaiDiEffect.SetActive(true);
                GameObject.Find("WaterSurface").GetComponent<BoxCollider>().enabled = false;
                break;

        }
    }

    //初始化英雄
    private void initPlayer()
    {
        // The hero prefab is loaded from Prefabs/Core by the current player's Name, so that name
        // must match a prefab there.
        GameObject prefab = Utils.loadObject("Prefabs/Core", GlobalDataManager.CurrentUser.CurrentPlayer.Name) as GameObject;
        GameObject hero = Instantiate(prefab) as GameObject;
        // The hero's world position is fixed and does not depend on the level.
        hero.transform.position = new Vector3(2.675178f, 8.1f, 9f);
    }
    //初始化宠物
    private void initPet()
    {
        GameObject prefab = Utils.loadObject("Prefabs/Core", GlobalDataManager.CurrentUser.CurrentPet.Name) as GameObject;
        GameObject pet = Instantiate(prefab) as GameObject;
        // Assigning parent keeps the pet's world position, so it stays where the prefab placed it,
        // now under the "Pet" object.
        pet.transform.parent = GameObject.Find("Pet").transform;
    }
    //初始化当前怪物
    public void InstantiateMonster(int monsterID)
    {
        // Only the one object tagged "Monster" found here is removed. DestroyImmediate removes it
        // at once rather than at frame end, so it is gone before the replacement is created in the
        // same call.
        GameObject oldMonster = GameObject.FindGameObjectWithTag("Monster");
        if (oldMonster !=null)
        {
            DestroyImmediate(oldMonster);
        }
        Debug.Log("monsterID:"+monsterID);
        string prefabName="monster_crab01";
        // Ids 0 to 15 map to four families of four: fish for 0 to 3, turtle for 4 to 7, frog for 8
        // to 11 and crab for 12 to 15. For example, id 6 gives "monster_turtle03". Any other id
        // falls back to "monster_crab01".
        switch (monsterID)
	    {
            case 0:
                prefabName = "monster_fish01";
                break;
            case 1:
                prefabName = "monster_fish02";
                break;
            case 2:
                prefabName = "monster_fish03";
                break;
            case 3:
                prefabName = "monster_fish04";
                break;
            case 4:
                prefabName = "monster_turtle01";
                break;
            case 5:
                prefabName = "monster_turtle02";
                break;
            case 6:
                prefabName = "monster_turtle03";
                break;
            case 7:
                prefabName = "monster_turtle04";
                break;
            case 8:
                prefabName = "monster_frog01";
                break;
            case 9:
                prefabName = "monster_frog02";
                break;
            case 10:
                prefabName = "monster_frog03";
                break;
            case 11:
                prefabName = "monster_frog04";
                break;
            case 12:
                prefabName = "monster_crab01";
                break;
            case 13:
                prefabName = "monster_crab02";
                break;
            case 14:
                prefabName = "monster_crab03";
                break;
            case 15:
                prefabName = "monster_crab04";
                break;
            default:
                prefabName = "monster_crab01";
                break;
        }



        GameObject prefab = Utils.loadObject("Prefabs/Core", prefabName) as GameObject;
        // The monster is not parented and keeps the prefab's own position.
        GameObject monster = Instantiate(prefab) as GameObject;
    }
    //重生时初始化道具
    public void InstantiateRebornProps()
    {
        //按照当前道具创建(可能消失也可能增加)
        ClearPorops();
        // The loop runs over a list filled from curSceneProp by Utils.cpoyList rather than over
        // the global list, which deleteRebornProp later shortens.
        List<Prop> propList = new List<Prop>();
        Utils.cpoyList(propList, GlobalDataManager.curSceneProp);
        // This placeholder is overwritten on the first pass; with an empty list, no prop is
        // created.
        Prop tmpProp = new Prop();
        for (int i = 0; i < propList.Count; i++)
        {
            tmpProp = propList[i];
           GameObject prefab = Utils.loadObject(url, tmpProp.Name) as GameObject;
           GameObject objectProp = Instantiate(prefab) as GameObject;
           objectProp.transform.parent = PropsContainer.transform;
           objectProp.transform.position = tmpProp.position;
           // The world position is set first, then replaced by a local position that reuses the
           // world x and y and sets z to 0. A prop stored at (3, 2, 5) ends at local (3, 2, 0)
           // under the container, so its stored z is dropped.
           objectProp.transform.localPosition = new Vector3(objectProp.transform.position.x, objectProp.transform.position.y,0f);
           objectProp.transform.localScale = tmpProp.localScale;
           // The "Name_Id" name (for example "海星_3") is the key that deleteRebornProp and
           // deleteSuperSceneProp use both to find the child and to match entries in curSceneProp.
           objectProp.name = tmpProp.Name + "_" + tmpProp.Id;
           //宠物、炸弹、石头重生后删除
           if (tmpProp.propType == PropType.Hepet || tmpProp.propType == PropType.bomb || tmpProp.propType == PropType.stone)
           {
               // Queued names are processed one second later by deleteRebornProp.
               rebornDeletePropstr.Add(objectProp.name);
           }

           PropMotionClass pMotion = tmpProp.propMotionClass;
           PropMotionManager pManager = objectProp.GetComponent<PropMotionManager>();
           if(pManager!=null)
           {
               pManager.a =pMotion.a;
               pManager.Above = pMotion.Above;
               pManager.b = pMotion.b;
               pManager.CircleR_GBName = pMotion.CircleR_GBNameID;
               pManager.curRectangularIndex = pMotion.curRectangularIndex;
               pManager.curTriangleIndex = pMotion.curTriangleIndex;
               pManager.lineDelay = pMotion.lineDelay;
               // The target's z comes from the prop's own position, so path motion stays in the
               // prop's depth plane.
               pManager.LineTargetPoint = new Vector3(pMotion.LineTargetPoint.x, pMotion.LineTargetPoint.y, tmpProp.position.z);
               pManager.MotionWay = pMotion.MotionWay;
               pManager.RectangularID = pMotion.RectangularID;
               pManager.Rposition = pMotion.Rposition;
               pManager.SectorAngle = pMotion.SectorAngle;
               pManager.selfRotate = pMotion.selfRotate;
               pManager.snakeInvokeTime = pMotion.snakeInvokeTime;
               pManager.triangleStartTime = pMotion.triangleStartTime;
               pManager.XCoordinateSpeed = pMotion.XCoordinateSpeed;
               pManager.Xspan = pMotion.Xspan;
               pManager.Yspan = pMotion.Yspan;
               // A prop with a motion path has its MicroDriftCointrol disabled, so drift and path
               // motion do not run together. Such prefabs are expected to carry that component.
               if (pMotion.MotionWay != PropMotionManager.motionWay.nullmotion)
               {
                   objectProp.GetComponent<MicroDriftCointrol>().enabled = false;
               }
           }

        }
        // Invoke calls the method by name after one second of scaled time. The delay lets the
        // queued props appear before they are removed.
        Invoke("deleteRebornProp", 1f);
    }

    //删除重生时需要去掉的道具
    private void deleteRebornProp()
    {
        // For each queued name, curSceneProp is scanned for the matching "Name_Id". The scene
        // child is destroyed and the entry is removed. The break ends the scan right after
        // RemoveAt, so the shifted indexes are never read.
        if (rebornDeletePropstr != null && rebornDeletePropstr.Count > 0)
        {
            for (int i = 0; i < rebornDeletePropstr.Count; i++)
            {
                string deleteName = rebornDeletePropstr[i];
                for (int j = 0; j < GlobalDataManager.curSceneProp.Count; j++)
                {
                    Prop tmpProp = GlobalDataManager.curSceneProp[j];
                    string idName = tmpProp.Name + "_" + tmpProp.Id;
                    if (deleteName.Equals(idName))
                    {
                        Destroy(PropsContainer.transform.FindChild(idName).gameObject);
                        GlobalDataManager.curSceneProp.RemoveAt(j);
                        break;
                    }
                }
            }
        }
    }
  
    //初始化关卡道具
    public void InstantiateProps(List<Prop> propList)
    {     
   
        Prop tmpProp = new Prop();
        // Each prop is spawned the same way as in InstantiateRebornProps; this pass also records
        // props seen for the first time, for the introduction dialog.
        for(int i=0;i<propList.Count;i++)
        {
            tmpProp = propList[i];
           GameObject prefab = Utils.loadObject(url, tmpProp.Name) as GameObject;
           print(url + ":" + tmpProp.Name + ":" + tmpProp.Id);
           GameObject objectProp = Instantiate(prefab) as GameObject;
           objectProp.transform.parent = PropsContainer.transform;
           objectProp.transform.position = tmpProp.position;
           objectProp.transform.localPosition = new Vector3(objectProp.transform.position.x, objectProp.transform.position.y, 0);
           objectProp.transform.localScale = tmpProp.localScale;
            objectProp.name = tmpProp.Name + "_" + tmpProp.Id;

           //在这里把地图升级运动状态数据加载到obj的动作控制中
           PropMotionClass pMotion = tmpProp.propMotionClass;
           PropMotionManager pManager = objectProp.GetComponent<PropMotionManager>();
           if(pManager!=null)
           {
               pManager.a =pMotion.a;
               pManager.Above = pMotion.Above;
               pManager.b = pMotion.b;
               pManager.CircleR_GBName = pMotion.CircleR_GBNameID;
               pManager.curRectangularIndex = pMotion.curRectangularIndex;
               pManager.curTriangleIndex = pMotion.curTriangleIndex;
               pManager.lineDelay = pMotion.lineDelay;
               pManager.LineTargetPoint = new Vector3(pMotion.LineTargetPoint.x, pMotion.LineTargetPoint.y, tmpProp.position.z);         
               pManager.MotionWay = pMotion.MotionWay;
               pManager.RectangularID = pMotion.RectangularID;
               pManager.Rposition = pMotion.Rposition;
               pManager.SectorAngle = pMotion.SectorAngle;
               pManager.selfRotate = pMotion.selfRotate;
               pManager.snakeInvokeTime = pMotion.snakeInvokeTime;
               pManager.triangleStartTime = pMotion.triangleStartTime;
               pManager.XCoordinateSpeed = pMotion.XCoordinateSpeed;
               pManager.Xspan = pMotion.Xspan;
               pManager.Yspan = pMotion.Yspan;
               //如果该道具同时有其他运动，吧该道具的漂浮控制器关闭
               if (pMotion.MotionWay != PropMotionManager.motionWay.nullmotion)
               {
                   objectProp.GetComponent<MicroDriftCointrol>().enabled = false;
               }
           }
            //飞行道具引导
            if (!PIDNameList.Exists(p=>p== tmpProp.Name))
            {
                if(!GlobalDataManager.gameSetting.isTutorial&&!GlobalDataManager.ChangeSceneName.Equals("SuperScene"))
                {
                    PIDNameList.Add(tmpProp.Name);
                    PropIntroduceData PIData = new PropIntroduceData();
                    // The prop's worth is stored as an int and is later passed to the XML reader
                    // as the attack worth for this name.
                    PIData.atkWorth = (int)tmpProp.worth;
                    PIData.Name = tmpProp.Name;
                    GlobalDataManager.PropIntroduceDataList.Add(PIData);
                    // The whole name list is saved under "PID_NAME" after each addition. restart
                    // reads this same key back.
                    GlobalFunctionManager.saveLocalData("PID_NAME", GlobalFunctionManager.SavePropIntroduceToString(PIDNameList));
 
                }
            
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount does not change during the loop
    /// and indexing every child by i reaches all of them.
    /// </summary>
    private void ClearPorops()
    {
        if (PropsContainer == null)
        {
            // PropsContainer is looked up here if it is still unset, because callers other than
            // Awake can reach this method.
            PropsContainer = GameObject.Find(GlobalDataManager.gPropContainerName);
        }
        for (int i = 0; i < PropsContainer.transform.childCount; i++)
        {
            Destroy(PropsContainer.transform.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// Resets the per-level globals: the egg-catch block flag, the caught prop, and the battle,
    /// air, hero, nest and pet prop lists.
    /// </summary>
    private void ClearAllTempData()
    {
        GlobalDataManager.Block_IsCatchEgg = false;
        GlobalDataManager.curCatchProp = new Prop();
        GlobalDataManager.battleProp.Clear();
        GlobalDataManager.airProp.Clear();
        GlobalDataManager.heroProp.Clear();
        GlobalDataManager.nestProp.Clear();
        GlobalDataManager.petProp.Clear();
    }

    void Awake()
    {
        // The static field is set before restart, so code reached from restart that calls
        // getInstance gets this object.
        instance = this;
        // Entries from the previous level are cleared, so the list holds only props that
        // InstantiateProps finds new during this restart.
        if(GlobalDataManager.PropIntroduceDataList!=null)
        {
            GlobalDataManager.PropIntroduceDataList.Clear();
        }
        //解析NewbieConfig
        if (GlobalDataManager.gameSetting.isTutorial)
        {
            // The configuration loads only when the list is empty: NewbieConfig.xml in tutorial
            // mode, config.xml otherwise. Whichever file filled the list first stays in use until
            // the list is emptied.
            if (GlobalDataManager.censorshipList == null || GlobalDataManager.censorshipList.Count <= 0)
            {
                XMLTool.getInstance().ReadALLCensorshipXML("NewbieConfig.xml");
            }
        }
        else
        {
            if(GlobalDataManager.censorshipList == null || GlobalDataManager.censorshipList.Count <= 0)
            {
                XMLTool.getInstance().ReadALLCensorshipXML("config.xml");
            }
        }
        // Found before restart, because ClearPorops and InstantiateProps both parent to or scan
        // this container.
        PropsContainer = GameObject.Find(GlobalDataManager.gPropContainerName);
        // Running restart in Awake builds the scene and sets needToCountDown and
        // PropIntroduceDataList before Start reads them.
        restart();
    }
    void Start()
    {
        //若为新手引导关卡
        //则创建一个引导物体，不做关卡计时
        if (GlobalDataManager.gameSetting.isTutorial)
        {
            // In tutorial mode, a guide panel is placed under UIPanel and the label is set. The
            // early return skips the countdown, the level-id copy, the level label and the
            // prop-introduction read.
            GameObject tmpPrefab = Resources.Load("Prefabs/NewbieGuide/TutoriaPanel") as GameObject;
            GameObject objTmp =(GameObject)Instantiate(tmpPrefab);
            objTmp.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
            objTmp.transform.localScale = new Vector3(1, 1, 1);
            tmpPrefab = null;
            UICamera.mainCamera.transform.FindChild("UIPanel/BattleInterface/TopRightAnchor/CensorshipLabel").GetComponent<UILabel>().text = "新手关卡";
            return;
        }

        //普通关卡倒数计时
        if (needToCountDown&&!GlobalDataManager.g_isPause)
        {
            // Setting timeScale to 0 freezes scaled time (Invoke and WaitForSeconds included)
            // until something restores it. It is skipped when the game is already paused.
            Time.timeScale = 0;
            UIEffectManager.isCountDown = true;
        }
        // restart in Awake already used gCurCensorshipId as it stood; this copy affects later
        // readers such as the label and openNewSkill.
        GlobalDataManager.gCurCensorshipId =  GlobalDataManager.gNormalCurCensorshipId;

        //关卡数标签改变
        Transform TLabelTrans = UICamera.mainCamera.transform.FindChild("UIPanel/BattleInterface/TopRightAnchor/CensorshipLabel");
        if (GlobalDataManager.ChangeSceneName.Equals("SuperScene"))
        {
            TLabelTrans.GetComponent<UILabel>().text = "超级关卡";
            //调用开启特殊关卡函数
            SpuerTipsControl spuerScript = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/SpuerTips").GetComponent<SpuerTipsControl>();
            spuerScript.gameObject.SetActive(true);
            spuerScript.OpenSpuerTips();
        }
        else
        {
            // The label shows the id plus one, so id 0 displays as "第1关".
            TLabelTrans.GetComponent<UILabel>().text = ("第" +(GlobalDataManager.gCurCensorshipId + 1)+"关");
        }

        //掉落道具引导

        if (GlobalDataManager.PropIntroduceDataList != null && GlobalDataManager.PropIntroduceDataList.Count > 0)
        {
            
            List<string> nameList = new List<string>();
            List<int> pWorthList = new List<int>();
            foreach(PropIntroduceData tmpPData in GlobalDataManager.PropIntroduceDataList)
            {
                nameList.Add(tmpPData.Name);
                pWorthList.Add(tmpPData.atkWorth);
            }
            // Names and worths are passed as parallel lists, so index i in both comes from the
            // same entry.
            StartCoroutine(readPIDXML(nameList,pWorthList));
        }

    }

    //读取新出现的道具对应XML数据,道具名和总攻击力
    private IEnumerator readPIDXML(List<string> nameList,List<int> pWorthList)
    {
        WWW www =new WWW(Application.streamingAssetsPath+"/PropIntroduce.xml");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            if (www.isDone)
            {
                // The parsed result replaces NewPropList. It waits there until IntroduceProp
                // consumes it.
                NewPropList = XMLTool.getInstance().ReadPropIntroduceDataXML(www.text,nameList,pWorthList);
            }
        }
        else
        {
            StartCoroutine(readPIDXML(nameList,pWorthList));
        }
        www.Dispose();
    }

    //引导新产生的飞行道具
    public void IntroduceProp()
    {
        Debug.Log("IntroduceProp");
        NewPropDialogControl NPTracker = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/NewPropDialog").GetComponent<NewPropDialogControl>();

        // The global list is replaced with the parsed entries, only the first one is shown, and
        // NewPropList is emptied. A second call then leaves the global list empty and shows
        // nothing.
        GlobalDataManager.PropIntroduceDataList.Clear();
        for (int i = 0; i < NewPropList.Count; i++)
        {
            GlobalDataManager.PropIntroduceDataList.Add(NewPropList[i]);
        }
        if (GlobalDataManager.PropIntroduceDataList != null && GlobalDataManager.PropIntroduceDataList.Count > 0)
        {
            ShowIcon(GlobalDataManager.PropIntroduceDataList[0]);
        }
        NewPropList.Clear();
    }

    /// <summary>
    /// Hides PropIcon1 to PropIcon15, then shows the icon for the prop's name. The icon numbers do
    /// not follow the case order (for example, "珍珠" shows PropIcon9). Unknown names leave all icons
    /// hidden, and a null argument returns before anything is hidden.
    /// </summary>
    private void ShowIcon(PropIntroduceData propdata)
    {
        if (propdata == null)
        {
            return;
        }
        Transform newPropDialog = UICamera.mainCamera.transform.FindChild("UIPanel/Dialog/NewPropDialog");
        for (int i = 1; i <= 15; i++)
        {
            newPropDialog.FindChild("GotoInter/PropIcon" + i).gameObject.SetActive(false);
        }
        switch (propdata.Name)
        {
            case "宝箱":
                newPropDialog.FindChild("GotoInter/PropIcon1").gameObject.SetActive(true);
                break;
            case "炸蛋":
                newPropDialog.FindChild("GotoInter/PropIcon3").gameObject.SetActive(true);
                break;
            case "海贝":
                newPropDialog.FindChild("GotoInter/PropIcon2").gameObject.SetActive(true);
                break;
            case "珍珠":
                newPropDialog.FindChild("GotoInter/PropIcon9").gameObject.SetActive(true);
                break;
            case "海螺":
                newPropDialog.FindChild("GotoInter/PropIcon4").gameObject.SetActive(true);
                break;
            case "海星":
                newPropDialog.FindChild("GotoInter/PropIcon5").gameObject.SetActive(true);
                break;
            case "小石头":
                newPropDialog.FindChild("GotoInter/PropIcon6").gameObject.SetActive(true);
                break;
            case "中石头":
                newPropDialog.FindChild("GotoInter/PropIcon7").gameObject.SetActive(true);
                break;
            case "大石头":
                newPropDialog.FindChild("GotoInter/PropIcon8").gameObject.SetActive(true);
                break;
            case "星海蛋":
                newPropDialog.FindChild("GotoInter/PropIcon10").gameObject.SetActive(true);
                break;
            case "火焰蛋":
                newPropDialog.FindChild("GotoInter/PropIcon11").gameObject.SetActive(true);
                break;
            case "粉彩蛋":
                newPropDialog.FindChild("GotoInter/PropIcon13").gameObject.SetActive(true);
                break;
            case "碧绿蛋":
                newPropDialog.FindChild("GotoInter/PropIcon12").gameObject.SetActive(true);
                break;
            case "黄金蛋":
                newPropDialog.FindChild("GotoInter/PropIcon14").gameObject.SetActive(true);
                break;
            case "贝壳":
                newPropDialog.FindChild("GotoInter/PropIcon15").gameObject.SetActive(true);
                break;
            default: break;
        }
    }

    //开启新技能
    public void openNewSkill()
    {

        // Level id 7 unlocks the "Blooding" skill and id 3 unlocks "Shield". Each step runs only
        // while the skill is still closed, so repeat calls do nothing.
        if (GlobalDataManager.gCurCensorshipId == 7)
        {
            Skill hemoStatus = GlobalDataManager.CurrentUser.CurrentHero.Skills.Find(p => p.Name == "Blooding");
            if (hemoStatus.IsOpen == false)
            {
                GlobalDataManager.CurrentUser.CurrentHero.Skills.Find(p => p.Name == "Blooding").IsOpen = true;
                // The unlock is saved right away, and the effect, icon sprite and tip are shown
                // after that.
                GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
                //加载粒子，加在技能图标上
                GameObject objTmp = Resources.Load("Prefabs/Effects/jinengkaiqi") as GameObject;
                GameObject newShine = (GameObject)Instantiate(objTmp);
                newShine.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel/BattleInterface/RightAnchor/DJKButton_2");
                newShine.transform.localPosition = new Vector3(0, 0, 0);
                newShine.transform.localScale = new Vector3(0, 0, 0);

                UICamera.mainCamera.transform.FindChild("UIPanel/BattleInterface/RightAnchor/DJKButton_2/SkillIcon").GetComponent<UISprite>().spriteName = "ui_jiaxue";

                
                GlobalFunctionManager.ShowTips("补血技能开启", 0, UICamera.mainCamera.transform.Find("UIPanel"));
            }
        }
        else if (GlobalDataManager.gCurCensorshipId == 3)
        {
            Skill shield = GlobalDataManager.CurrentUser.CurrentHero.Skills.Find(p => p.Name == "Shield");
            if (shield.IsOpen == false)
            {
                GlobalDataManager.CurrentUser.CurrentHero.Skills.Find(p => p.Name == "Shield").IsOpen = true;
                GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
                //加载粒子，加在技能图标上
                GameObject objTmp = Resources.Load("Prefabs/Effects/jinengkaiqi") as GameObject;
                GameObject newShine = (GameObject)Instantiate(objTmp);
                newShine.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel/BattleInterface/RightAnchor/DJKButton_3");
                newShine.transform.localPosition = new Vector3(0, 0, 0);
                newShine.transform.localScale = new Vector3(0, 0, 0);

                UICamera.mainCamera.transform.FindChild("UIPanel/BattleInterface/RightAnchor/DJKButton_3/SkillIcon").GetComponent<UISprite>().spriteName ="ui_jiafangyu";

                GlobalFunctionManager.ShowTips("防御技能开启", 0, UICamera.mainCamera.transform.Find("UIPanel"));
            }
        }
    }

	//初始化场景
    public void restart()
    {
        // Order matters: old props and temporary globals are cleared before the hero, pet, props
        // and monster are created, so nothing left from the previous run is reused.
        ClearPorops();
        ClearAllTempData();
        initPlayer();
        initPet();
        if(GlobalDataManager.isComefromSpuerScene)
        {
            censorship.List = GlobalDataManager.curSceneProp;
            needToCountDown = false;
            // The coroutine copies curSceneProp before its first yield, which runs during this
            // call. It therefore snapshots the props left in the super scene before curSceneProp
            // is rebuilt below.
            StartCoroutine(deleteSuperSceneProp(GlobalDataManager.curSceneProp));
            censorship = Utils.getpropListByCensorshipID(GlobalDataManager.gCurCensorshipId);
            // The monster comes from the super scene rather than from the level data.
            censorship.monster = GlobalDataManager.SpuerSceneMonster;
           
            Utils.cpoyList(GlobalDataManager.prSceneProp, censorship.List);
            // prSceneProp and curSceneProp are both refilled from the level's full list. After
            // half a second, deleteSuperSceneProp removes the entries missing from the snapshot.
            Utils.cpoyList(GlobalDataManager.curSceneProp, GlobalDataManager.prSceneProp);
        }
        else
        {
            censorship = Utils.getpropListByCensorshipID(GlobalDataManager.gCurCensorshipId);
            Debug.Log(GlobalDataManager.gCurCensorshipId);
            for (int i = 0; i < censorship.List.Count; i++)
            {
                Debug.Log("iList:" + censorship.List[i].Name);
            }
            // Only this normal path asks Start to freeze time for the countdown.
            needToCountDown = true;
            Utils.cpoyList(GlobalDataManager.prSceneProp, censorship.List);
            Utils.cpoyList(GlobalDataManager.curSceneProp, GlobalDataManager.prSceneProp);
        }

        //得到已掉落过的道具名
        string localstring = GlobalFunctionManager.getLocalDataByKey("PID_NAME");
        if (!string.IsNullOrEmpty(localstring))
        {
            PIDNameList = GlobalFunctionManager.GetPIDNameList(localstring);
        }

        Debug.Log("count:" + censorship.List.Count);
        InstantiateProps(censorship.List);

        // In the super scene, the level background is not applied and no countdown runs. The
        // monster is taken from SpuerSceneMonster.
        if (GlobalDataManager.ChangeSceneName.Equals("SuperScene"))
        {
            needToCountDown = false;
            censorship.monster = GlobalDataManager.SpuerSceneMonster;
            InstantiateMonster(censorship.monster.Id);
        }
        else
        {
            // Non-super levels get their background from the current level id.
            InitChangeBg(GlobalDataManager.gCurCensorshipId);
            InstantiateMonster(censorship.monster.Id);
        }
     
    }

    /// <summary>
    /// Removes props in curSceneProp whose "Name_Id" is not in the passed list. For example, with a
    /// snapshot {海星_1, 珍珠_2} and a level list {海星_1, 珍珠_2, 宝箱_3}, only 宝箱_3 is destroyed and
    /// removed. With an empty snapshot, nothing is removed.
    /// </summary>
    private IEnumerator deleteSuperSceneProp(List<Prop> tmpPropList)
    {
        List<Prop> t_PropList = new List<Prop>();
        Utils.cpoyList(t_PropList, tmpPropList);

        // Waits half a second of scaled time, so the props created in restart exist before the
        // matching by name.
        yield return new WaitForSeconds(0.5f);

        if (t_PropList != null && t_PropList.Count > 0)
        {
            //删除传入列表中不存在的道具
            for (int i = 0; i < GlobalDataManager.curSceneProp.Count; i++)
            {
                bool hasProp = false;
                Prop tmpProp = GlobalDataManager.curSceneProp[i];
                for (int j = 0; j < t_PropList.Count; j++)
                {
                    if ((t_PropList[j].Name + "_" + t_PropList[j].Id).Equals(tmpProp.Name + "_" + tmpProp.Id))
                    {
                        hasProp = true;
                    }
                }
                if (!hasProp)
                {
                    Destroy(PropsContainer.transform.FindChild(tmpProp.Name + "_" + tmpProp.Id).gameObject);
                    GlobalDataManager.curSceneProp.RemoveAt(i);
                    // The index steps back after RemoveAt, so the entry that moved into position i
                    // is checked next.
                    i--;
                }

            }
        } 
    
    }
}
