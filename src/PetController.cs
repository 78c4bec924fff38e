/*
 * Runs one pet cycle per request. When the static g_beginTranslatePower flag is seen while the pet
 * stands, a magic egg spawns at the nest and flies along an iTween path onto the pet's plate. The
 * pet then turns and walks to a point petToLeftScreen pixels from the screen's left edge and plays
 * its attack clip, after which the egg flies to the player's bar in the UI while the pet turns
 * back and walks home. Each step starts the next through iTween oncomplete callbacks, except the
 * throw, which Update detects when EggAni stops playing. GlobalDataManager prop lists are handed
 * on at each stage, and a separate region builds and instantiates a fixed set of scene props.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 宠物控制类
/// </summary>
public class PetController : MonoBehaviour
{

    /// <summary>
    /// 是否可以执行转换第二奖池的值
    /// </summary>
    public static bool g_beginTranslatePower;
    
    /// <summary>
    /// 宠物蛋
    /// </summary>
    [HideInInspector]
    public GameObject MagicEggPrefab;
    /// <summary>
    /// 魔法蛋
    /// </summary>
    private GameObject magicEggObject;
    /// <summary>
    /// 鸟巢物体
    /// </summary>
    [HideInInspector]
    public GameObject nestGameObject;
    /// <summary>
    /// 玩家血条
    /// </summary>
    [HideInInspector]
    public GameObject PlayerBattle;
    /// <summary>
    /// 盘子上的炮弹
    /// </summary>
    public Animation EggAni;



    /// <summary>
    /// 时间配置多路抛物线轨迹时间
    /// </summary>
    public TimeSpanClass mTimeSpan;
    /// <summary>
    /// 动画组件
    /// </summary>
    private Animation ani;
    /// <summary>
    /// 托着一个鸡蛋的盘子
    /// </summary>
    public GameObject plate;
    /// <summary>
    /// 起始位置
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// 目标位置
    /// </summary>
    private Vector3 targetPos;
    /// <summary>
    /// 第二个奖池的相机的控制组件
    /// </summary>
    private UIController uiContr;

    /// <summary>
    /// 鱼当前的状态
    /// </summary>
    private State curFishState;
    /// <summary>
    /// 宠物状态
    /// </summary>
    enum State
    {
        /// <summary>
        /// stand is the enum's zero value, so curFishState starts as stand without an assignment;
        /// walk and attack mark a cycle in progress, during which Update starts nothing new.
        /// </summary>
        stand,
        walk,
        attack,
        none,
    }
    /// <summary>
    /// 宠物跑出屏幕的位置
    /// </summary>
    public float petToLeftScreen = 100;
    /// <summary>
    /// 保存玩家能量条上有没有蛋
    /// </summary>
    public static bool battleHasEgg = false;

    void Start()
    {
        InitParams();
        InitAllData();
    }
    /// <summary>
    /// 初始化参数
    /// </summary>
    void InitParams()
    {
        MagicEggPrefab = Resources.Load("Prefabs/MagicEgg") as GameObject;
        nestGameObject = GameObject.Find("nest/nest");
        // The bar widget is found by a fixed hierarchy path under the UI camera; its position is
        // converted into scene space in EggMoveToEnergyBarPos.
        PlayerBattle = UICamera.mainCamera.transform.FindChild("UIPanel/BattleInterface/BottomLeftAnchor/nlkLeftSprite").gameObject;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    void InitAllData()
    {
        // Static fields outlive scene loads, so they are reset here to keep a request or egg flag
        // from an earlier scene from starting a cycle.
        g_beginTranslatePower = false;
        battleHasEgg = false;
        plate.gameObject.SetActive(false);
        //正常屏幕的左下角 0,0,0
        startPos = transform.position;
        // With the default 100 this is the screen point 100 pixels right of the left edge; only
        // its world x is kept, and y and z come from startPos, so the walk out is purely
        // horizontal.
        Vector3 v = new Vector3(petToLeftScreen, 0, 0);
        Vector3 vector = Camera.main.ScreenToWorldPoint(v);
        targetPos = new Vector3(vector.x, startPos.y, startPos.z);
        ani = animation;
        // Starting with a looping clip keeps EggAni playing, which the throw check in Update
        // depends on.
        PlayAnimationByName("stand", WrapMode.Loop);
        uiContr = UICamera.mainCamera.transform.GetComponentInChildren<UIController>();
    }
    void Update()
    {
        // The flag is cleared only when consumed in stand, so a request raised mid-cycle stays
        // pending and starts the next cycle as soon as FishAllOperate returns the pet to stand.
        if (g_beginTranslatePower && curFishState == State.stand)
        {
            curFishState = State.walk;
            g_beginTranslatePower = false;
            SendMBToFishContainer();
        }
        // The clips played here loop except attack (WrapMode.Once), so EggAni stops after the
        // attack from FishThrowEgg; MoveEggToWaterSurface then starts a looping stand clip, so
        // this branch runs once per throw.
        if (!EggAni.isPlaying)
        {
            MoveEggToWaterSurface();
        }
    }
    /// <summary>
    /// 宠物蛋运动到鸟巢
    /// </summary>
    void SendMBToFishContainer()
    {
        Vector3 v = nestGameObject.transform.position;
        magicEggObject = (GameObject)Instantiate(MagicEggPrefab, v, MagicEggPrefab.transform.rotation);
        magicEggObject.name = "MagicEgg";
        magicEggObject.transform.FindChild("egg").gameObject.SetActive(false);
        magicEggObject.transform.FindChild("MagicGuangXiao").gameObject.SetActive(true);
        //路点
        float x = v.x + 1;
        // The single waypoint lies one unit right of the nest and halfway up to the plate: nest y
        // 2 and plate y 6 give a waypoint y of 4, at the pet's z.
        float y = (v.y + plate.transform.position.y) / 2;
        float z = gameObject.transform.position.z;
        Vector3 v2 = new Vector3(x, y, z);
        Vector3[] pathArray = new Vector3[2] { v2, plate.transform.position};
        // With type 1 the position argument v is ignored; only the two-point path (waypoint, then
        // plate) is used.
        Hashtable hashTable = GetHashTableByType(1, mTimeSpan.TS_NestToFish, v, pathArray);//按照路点抛物线运动
        hashTable.Add("oncomplete", "FishMove");
        // The tween runs on the egg, so oncompletetarget points the FishMove callback back at this
        // object.
        hashTable.Add("oncompletetarget", gameObject);
        iTween.MoveTo(magicEggObject, hashTable);
        //先从魔法蛋载入宠物道具
        Utils.cpoyList(GlobalDataManager.petProp, GlobalDataManager.nestProp);
        GlobalDataManager.nestProp.Clear();
    }
    /// <summary>
    /// 宠物移动到盘子的位置
    /// </summary>
    void FishMove()
    {
        ParticleSystem[] pps = magicEggObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem pp in pps)
        {
            // Stop(true) also stops particle systems on children of each system.
            pp.Stop(true);
        }
        plate.SetActive(true);
        // iTween rotates to the absolute Y angle 270, not by 270 degrees.
        SelfRotation(270, "MoveFishToThrowEggPosition");
    }
    /// <summary>
    /// 宠物自转
    /// </summary>
    /// <param name="degreesY">Y轴旋转度数</param>
    void SelfRotation(float degreesY, string targetMathf)
    {
        // No oncompletetarget is set, so iTween sends the callback to the rotated object, which is
        // this one.
        Hashtable hashTable = GetHashTableByDegrees(degreesY, mTimeSpan.TS_FishRotate);
        hashTable.Add("oncomplete", targetMathf);
        iTween.RotateTo(gameObject, hashTable);
    }
    /// <summary>
    /// 移动宠物鱼到扔蛋的位置（往后跑）
    /// </summary>
    void MoveFishToThrowEggPosition()
    {
        // The egg is reparented under the plate's parent so it follows the pet during the walk;
        // EggMoveToEnergyBarPos later finds it there by the name "MagicEgg".
        magicEggObject.transform.parent = plate.transform.parent;
        magicEggObject.transform.FindChild("egg").gameObject.SetActive(false);
        magicEggObject.transform.FindChild("MagicGuangXiao").gameObject.SetActive(false);
        PlayAnimationByName("walk", WrapMode.Loop);
        // Type 0 moves in a straight line to targetPos at linear speed over TS_FishMove.
        Hashtable hashTable = GetHashTableByType(0, mTimeSpan.TS_FishMove, targetPos, null);//按照直线运动
        hashTable.Add("oncomplete", "FishThrowEgg");
        iTween.MoveTo(gameObject, hashTable);
    }
    void FishThrowEgg()
    {
        //先从宠物道具载入空中道具
        Utils.cpoyList(GlobalDataManager.airProp, GlobalDataManager.petProp);
        GlobalDataManager.petProp.Clear();

        curFishState = State.attack;
        // Played once, so the clip ends, EggAni stops, and Update's check starts the egg's flight.
        PlayAnimationByName("attack", WrapMode.Once);
    }
    /// <summary>
    /// 丢出蛋后回到起始
    /// </summary>
    void MoveEggToWaterSurface()
    {
        //炮弹移动
        EggMoveToEnergyBarPos();

        // Restarting a looping clip makes EggAni play again, which stops Update from calling this
        // method on the next frame.
        PlayAnimationByName("stand", WrapMode.Loop);
        //再自旋转
        SelfRotation(90, "RunBackToStartPos");

    }
    /// <summary>
    /// 鸡蛋飞行适应血条位置
    /// </summary>
    void EggMoveToEnergyBarPos()
    {
        // Detaching the egg to the scene root lets it fly in world space instead of following the
        // pet home.
        Transform egg = plate.transform.parent.FindChild("MagicEgg");//找到炮弹
        egg.parent = null;
        magicEggObject.transform.FindChild("MagicGuangXiao").gameObject.SetActive(true);
        plate.SetActive(false);//盘子留在原地，炮弹继续飞往battle
        // The bar is a UI widget: its screen point under the UI camera, taken back into the scene.
        Vector3 v = Camera.main.ScreenToWorldPoint(UICamera.mainCamera.WorldToScreenPoint(PlayerBattle.transform.position));
        //计算路径，直接飞往battle，会往下面一点偏移
        float x = magicEggObject.transform.position.x - 2;
        float y = magicEggObject.transform.position.y - 2;
        float z = magicEggObject.transform.position.z;
        Vector3 v1 = new Vector3(x, y, z);
        float x1 = v.x + 3;
        float y1 = v.y + 10;
        Vector3 v2 = new Vector3(x1, y1, z);
        Vector3[] pathArray = new Vector3[3] { v1, v2 ,v};
        Hashtable hashTable = GetHashTableByType(1, mTimeSpan.TS_MagicEggMove, v, pathArray);//按照路点抛物线运动
        hashTable.Add("oncomplete", "IFilledBattle");
        hashTable.Add("oncompletetarget", gameObject);
        // The egg is passed as the callback argument so IFilledBattle can destroy it.
        hashTable.Add("oncompleteparams", magicEggObject);
        iTween.MoveTo(magicEggObject, hashTable);
    }
    /// <summary>
    /// 填充血条
    /// </summary>
    /// <param name="obj"></param>
    void IFilledBattle(GameObject obj)
    {
        Utils.cpoyList(GlobalDataManager.battleProp, GlobalDataManager.airProp);
        GlobalDataManager.airProp.Clear();
        Destroy(obj);
        // battleHasEgg is a static flag for other code; it is reset only in InitAllData.
        battleHasEgg = true;
        //刷新第一奖池的分值
        float total = 0;
        // battleProp is not cleared here, so the sum covers every entry it holds: an egg worth
        // 500, a pearl worth 500 and a shell worth 50 give 1050, and the int cast drops any
        // fraction.
        for (int i = 0; i < GlobalDataManager.battleProp.Count; i++)
        {
            total += GlobalDataManager.battleProp[i].worth;
        }
        uiContr.NewHeroPowerValue = (int)total; 
    }
    /// <summary>
    /// 宠物返回
    /// </summary>
    void RunBackToStartPos()
    {
        PlayAnimationByName("walk",WrapMode.Loop);
        // Straight-line walk back to the position saved in InitAllData, over the same time as the
        // walk out.
        Hashtable hashTable = GetHashTableByType(0, mTimeSpan.TS_FishMove, startPos, null);//按照直线运动
        hashTable.Add("oncomplete","FishAllOperate");
        iTween.MoveTo(gameObject, hashTable);
    }
    void FishAllOperate()
    {
        // Returning to stand re-arms Update, so a pending g_beginTranslatePower request starts the
        // next cycle.
        curFishState = State.stand;
        PlayAnimationByName("stand", WrapMode.Loop);
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="AniName"></param>
    void PlayAnimationByName(string AniName, WrapMode mode)
    {
        // The same clip name and wrap mode go to the pet and to EggAni, so EggAni needs clips
        // named stand, walk and attack.
        ani.wrapMode = mode;
        ani.Play(AniName);
        EggAni.wrapMode = mode;
        EggAni.Play(AniName);
    }

    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="degreesY"></param>
    /// <returns></returns>
    Hashtable GetHashTableByDegrees(float degreesY, float time)
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Add("easeType", iTween.EaseType.linear);
        // The rotation is an absolute target with x and z set to 0.
        hashTable.Add("rotation", new Vector3(0, degreesY, 0));
        hashTable.Add("loopType", iTween.LoopType.none);
        hashTable.Add("time", time);
        return hashTable;
    }
    /// <summary>
    /// 得到Hashtable
    /// </summary>
    /// <param name="type">运动类型，By 位置，By 路点</param>
    /// <param name="time">运动时间</param>
    /// <param name="targetPosition">目标位置</param>
    /// <param name="pathArray">运动路线</param>
    /// <returns></returns>
    Hashtable GetHashTableByType(int type, float time, Vector3 targetPosition = new Vector3(), Vector3[] pathArray = null)
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Add("easeType", iTween.EaseType.linear);
        // Type 0 sets a destination and type 1 with a non-null path sets a path; any other
        // combination adds only easing, loop type and time, with no destination.
        if (type == 0)
        {
            hashTable.Add("position", targetPosition);
        }
        else if (type == 1 && pathArray != null)
        {
            hashTable.Add("path", pathArray);
        }
        hashTable.Add("loopType", iTween.LoopType.none);
        hashTable.Add("time", time);
        return hashTable;
    }
    #region 初始化公用及场景道具
    /// <summary>
    /// 随机生成新的蛋
    /// </summary>
    void initALlEgg()
    {
        // prSceneProp is cleared first, even when the SuperScene branch below returns early.
        GlobalDataManager.prSceneProp.Clear();
        //先清空老数据
        if (GlobalDataManager.curSceneProp != null && GlobalDataManager.curSceneProp.Count <= 0)
        {
        }
        // In SuperScene nothing is built or instantiated.
        if (GlobalDataManager.ChangeSceneName.Equals("SuperScene"))
        {
            Debug.Log("SuperScene");
            return;
        }
        // Both builders append fixed entries to prSceneProp: 7 eggs, then 4 shells, 3 sea stars, 3
        // pearls and 1 trumpet shell, 18 props in all.
        initEgg();
        initOther();
        //然后把数据前移，最后生成新的数据
        Utils.cpoyList(GlobalDataManager.curSceneProp, GlobalDataManager.prSceneProp);
        GameObject gContainer = GameObject.Find(GlobalDataManager.gPropContainerName);
        // A non-empty tempSceneProp triggers Utils.loadScene and is then emptied.
        if (GlobalDataManager.tempSceneProp.Count > 0)
        {
            Utils.loadScene();
            GlobalDataManager.tempSceneProp.Clear();
        }
        foreach (Prop prop in GlobalDataManager.curSceneProp)
        {
            // The prefab is loaded from Prefabs/Props by the prop's Name.
            UnityEngine.Object obj = Utils.loadObject("Prefabs/Props", prop.Name);
            GameObject go = ((GameObject)Instantiate(obj));
            // Ids restart per prop kind, so names such as egg_1 and Shell_1 stay apart only
            // through the Name prefix.
            go.name = prop.Name + "_" + prop.Id;
            // Position is set in world space and scale locally, both taken from the Prop entry.
            go.transform.parent = GameObject.Find(GlobalDataManager.gPropContainerName).transform;
            go.transform.position = prop.position;
            go.transform.localScale = prop.localScale;
        }


    }
    /// <summary>
    /// 随机生成新的蛋
    /// </summary>
    void initEgg()
    {
        // Nothing is random: positions and values are fixed. Ids 0 to 2 are the largest eggs
        // (scale 5, worth 500, catchSpeed 0.2); the loop index picks each position.
        for (int i = 0; i < 3; i++)
        {
            Prop prop = new Prop();
            prop.Id = i;
            switch (i)
            {
                case 0:
                    prop.position = new Vector3(-15f, -7f, 9);
                    break;
                case 1:
                    prop.position = new Vector3(18, 0, 9);
                    break;
                case 2:
                    prop.position = new Vector3(4.5f, -9.5f, 9);
                    break;
            }
            prop.Name = "egg";
            prop.worth = 500;
            prop.catchSpeed = 0.2f;
            prop.localScale = new Vector3(5, 5, 5);
            prop.propType = PropType.egg;
            GlobalDataManager.prSceneProp.Add(prop);
        }
        // Id 3 is a single mid tier egg: scale 4, worth 150, catchSpeed 0.4.
        for (int i = 3; i < 4; i++)
        {
            Prop prop = new Prop();
            prop.Id = i;
            prop.position = new Vector3(-22.8f, -7.8f, 9);
            prop.Name = "egg";
            prop.worth = 150;
            prop.catchSpeed = 0.4f;
            prop.localScale = new Vector3(4, 4, 4);
            prop.propType = PropType.egg;
            GlobalDataManager.prSceneProp.Add(prop);
        }

        // Ids 4 to 6 are the smallest eggs (scale 3, worth 50), with the highest catchSpeed of the
        // eggs, 0.6.
        for (int i = 4; i < 7; i++)
        {
            Prop prop = new Prop();
            prop.Id = i;
            switch (i)
            {
                case 4:
                    prop.position = new Vector3(-11.5f, -2.25f, 9);
                    break;
                case 5:
                    prop.position = new Vector3(-21.8f, -3.5f, 9);
                    break;
                case 6:
                    prop.position = new Vector3(17f, -7.8f, 9);
                    break;
            }
            prop.Name = "egg";
            prop.worth = 50;
            prop.propType = PropType.egg;
            prop.catchSpeed = 0.6f;
            prop.localScale = new Vector3(3, 3, 3);
            GlobalDataManager.prSceneProp.Add(prop);
        }
    }
    /// <summary>
    /// 随机生成新的其他道具
    /// </summary>
    void initOther()
    {
        //贝壳
        for (int i = 1; i < 5; i++)
        {
            // Shell ids start at 1 and overlap the egg ids; all props here share z 9.
            Prop prop = new Prop();
            prop.Id = i;
            switch (i)
            {
                case 1:
                    prop.position = new Vector3(-9f, -9f, 9);
                    break;
                case 2:
                    prop.position = new Vector3(6.0f, -3.0f, 9);
                    break;
                case 3:
                    prop.position = new Vector3(-17.5f, 3.4f, 9);
                    break;
                case 4:
                    prop.position = new Vector3(16f, 3.8f, 9);
                    break;

            }
            prop.Name = "Shell";
            prop.worth = 50;
            prop.catchSpeed = 0.4f;
            prop.localScale = new Vector3(50f, 50f, 50f);
            prop.propType = PropType.shell;
            GlobalDataManager.prSceneProp.Add(prop);
        }
        //海星
        for (int i = 1; i < 4; i++)
        {
            // Three sea stars, ids 1 to 3, worth 50 each.
            Prop prop = new Prop();
            prop.Id = i;

            switch (i)
            {
                case 1:
                    prop.position = new Vector3(15.7f, -4, 9);
                    break;
                case 2:
                    prop.position = new Vector3(9.6f, -7.7f, 9);
                    break;
                case 3:
                    prop.position = new Vector3(-17f, -0.8f, 9);
                    break;

            }

            prop.Name = "SeaStar";
            prop.worth = 50;
            prop.catchSpeed = 0.5f;
            prop.localScale = new Vector3(30, 30, 30);
            prop.propType = PropType.seaStar;
            GlobalDataManager.prSceneProp.Add(prop);
        }
        //珍珠
        for (int i = 1; i < 4; i++)
        {
            // Three pearls, ids 1 to 3, worth 500 each with catchSpeed 1.
            Prop prop = new Prop();
            prop.Id = i;

            switch (i)
            {
                case 1:
                    prop.position = new Vector3(-3.3f, -9.8f, 9);
                    break;
                case 2:
                    prop.position = new Vector3(-20f, -7f, 9);
                    break;
                case 3:
                    prop.position = new Vector3(13.3f, -8.25f, 9);
                    break;

            }

            prop.Name = "Pearl";
            prop.worth = 500;
            prop.catchSpeed = 1f;
            prop.localScale = new Vector3(20, 20, 20);
            prop.propType = PropType.pearl;
            GlobalDataManager.prSceneProp.Add(prop);
        }
        //海螺
        for (int i = 1; i < 2; i++)
        {
            // This loop runs once, adding a single trumpet shell with id 1.
            Prop prop = new Prop();
            prop.Id = i;
            prop.position = new Vector3(-8.5f, -2.28f, 9);
            prop.Name = "TrumpetShell";
            prop.worth = 25;
            prop.catchSpeed = 0.55f;
            prop.localScale = new Vector3(20, 20, 20);
            prop.propType = PropType.TrumpetShell;
            GlobalDataManager.prSceneProp.Add(prop);
        }



    }
    #endregion
}
