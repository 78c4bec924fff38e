/*
 * Stores game data in Unity's PlayerPrefs as JSON strings written and read with LitJson, builds
 * the starting profile for a new player, and shows on-screen tip popups. Each kind of data has a
 * pair of methods: one turns it into a string and one parses it back. These kinds are the user,
 * achievements, level-pass records, settings and skill-introduction IDs. Callers serialize the
 * data and pass the string to saveLocalData under a key, then read it back through
 * getLocalDataByKey before parsing. SaveUserInfo and CreateNewUser also set
 * GlobalDataManager.CurrentUser, the in-memory user that other code compares against.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

public class GlobalFunctionManager 
{

    /// <summary>
    /// 当前已弹出的提示对象
    /// </summary>
    private static List<GameObject> tips = new List<GameObject>();

    /// <summary>
    /// 将用户对象转化为数据
    /// 用于本地Saveload存储用
    /// </summary>
    /// <param name="currentUser"></param>
    /// <returns></returns>
    public static String SaveUserInfoToString(User currentUser)
    {
        //用litJson库过把user变成string
        String currentUserInfo = JsonMapper.ToJson(currentUser);
        return currentUserInfo;
    }

    /// <summary>
    /// 取得当前用户的用户信息
    /// </summary>
    /// <param name="currentUserInfo"></param>
    /// <returns></returns>
    public static User GetCurrentUserInfo(String currentUserInfo)
    {
        // Inverse of SaveUserInfoToString; PreventCollapseManager uses it every frame to reread
        // the saved user for comparison.
        return JsonMapper.ToObject<User>(currentUserInfo);
    }

    /// <summary>
    /// 将成就数据保存到本地
    /// </summary>
    /// <param name="data"></param>
    public static bool AddAchievementDataToLocalString(AchievementData data)
    {
        // Starts empty so that when no achievements are stored yet (GetString returns an empty
        // string for a missing key) the new entry becomes the only element.
        List<AchievementData> currenLocalList = new List<AchievementData>();
        String localData = getLocalDataByKey(AchievementData.g_KeyName);
        if (!String.IsNullOrEmpty(localData))
        {
            currenLocalList = StringToAchievementDataList(localData);
            for (int i = 0; i < currenLocalList.Count; i++)
            {
                // An entry counts as a duplicate only when both Id and Type match, e.g. Id 3 with
                // Type 1 and Id 3 with Type 2 are both kept; on a match nothing is written and
                // false tells the caller it was already recorded.
                if (data.Id == currenLocalList[i].Id && data.Type == currenLocalList[i].Type)
                {
                    return false;
                }
            }
        }
        currenLocalList.Add(data);
        // The whole list is serialized again and overwrites the key, so the stored string always
        // holds every achievement, not just the new one.
        string s = AchievementDataListToString(currenLocalList);
        saveLocalData(AchievementData.g_KeyName, s);
        return true;
    }

    /// <summary>
    /// 将成就数据列表集合转化为string
    /// </summary>
    /// <param name="aDataList"></param>
    /// <returns></returns>
    public static String AchievementDataListToString(List<AchievementData> aDataList)
    {
        return JsonMapper.ToJson(aDataList);
    }

    /// <summary>
    /// 将string转化为成就数据列表
    /// </summary>
    /// <param name="achievementData"></param>
    /// <returns></returns>
    public static List<AchievementData> StringToAchievementDataList(String achievementData)
    {
        return JsonMapper.ToObject<List<AchievementData>>(achievementData);
    }

    /// <summary>
    /// 将通关数据列表转化为string
    /// </summary>
    /// <param name="cDataList"></param>
    /// <returns></returns>
    public static String CensorshipPassDataListToString(List<CensorshipPassData> cDataList)
    {
        return JsonMapper.ToJson(cDataList);
    }

    /// <summary>
    /// 将通关数据string 转化为通关数据的list集合
    /// </summary>
    /// <returns></returns>
    public static List<CensorshipPassData> StringToCensorshipPassDataList(String cpassDataStr)
    {
        return JsonMapper.ToObject<List<CensorshipPassData>>(cpassDataStr);
    }

    /// <summary>
    /// 将游戏设置数据列表转化为string
    /// </summary>
    /// <param name="gsData"></param>
    /// <returns></returns>
    public static String gamesettingToString(GameSettting gsData)
    {
        return JsonMapper.ToJson(gsData);
    }

    /// <summary>
    ///  将string gameSettting 转化为 gameSettting
    /// </summary>
    /// <returns></returns>
    public static GameSettting StringToGamesetting(String gsDataStr)
    {
        return JsonMapper.ToObject<GameSettting>(gsDataStr);
    }

    /// <summary>
    /// 将技能介绍数据转化为string
    /// </summary>
    /// <param name="PIDList"></param>
    public static String SavePropIntroduceToString(List<string> PIDList)
    {
        return JsonMapper.ToJson(PIDList);
    }

    /// <summary>
    /// 取得当前技能介绍记录
    /// </summary>
    /// <param name="PIDList"></param>
    /// <returns></returns>
    public static List<string> GetPIDNameList(String PIDList)
    {
        return JsonMapper.ToObject<List<string>>(PIDList);
    }

    /// <summary>
    /// 删除所有的数据
    /// </summary>
    public static void deleteAllLocalData()
    {
        // 删除技能介绍弹窗记录
        PlayerPrefs.DeleteKey("PID_NAME");
        // 移除本地储存的UserInfo数据
        PlayerPrefs.DeleteKey("CurrentUser");
        // 移除本地游戏设置记录
        PlayerPrefs.DeleteKey(GameSettting.Name);
        // 移除本地游戏通关记录  
        PlayerPrefs.DeleteKey(CensorshipPassData.name);
        // 移除本地成就记录  
        PlayerPrefs.DeleteKey(AchievementData.g_KeyName);
        // DeleteAll wipes every PlayerPrefs key, not only the five named above, so any other
        // stored value is lost as well.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// 删除指定的key值
    /// </summary>
    /// <param name="key"></param>
    public static void deleteSingleLocalData(String key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// 将指定的数据保存到本地
    /// </summary>
    /// <param name="key"></param>
    /// <param name="data"></param>
    public static void saveLocalData(String key, String data)
    {
        // PlayerPrefs.SetString keeps the value in memory until Unity writes it to disk on
        // PlayerPrefs.Save or a normal quit; nothing here forces that write.
        PlayerPrefs.SetString(key, data);
    }

    /// <summary>
    /// 获取指定key值的数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static String getLocalDataByKey(String key)
    {
        // Returns an empty string when the key is absent, which AddAchievementDataToLocalString
        // relies on to detect that nothing has been saved yet.
        return PlayerPrefs.GetString(key);
    }

    /// <summary>
    /// 保存玩家数据
    /// </summary>
    /// <param name="currentUser">玩家数据</param>
    public static void SaveUserInfo(User currentUser)
    {
        // 设置当前玩家数据
        GlobalDataManager.CurrentUser = currentUser;
        //格式话用户信息
        String currentUserInfo = SaveUserInfoToString(currentUser);
        //调用本地储存方法进行存储
        saveLocalData("CurrentUser", currentUserInfo);
        // Clearing hehe turns the per-frame comparison in PreventCollapseManager back on; the save
        // just written makes the stored user match the in-memory one.
        GlobalDataManager.hehe = false;
    }
    //创建新用户
    public static User CreateNewUser()
    {
        //创建新用户所拥有的全部角色
        Player newPlayer1 = new Player(System.Guid.NewGuid().ToString("N"), "player_battle_01", 1.01f, 1, 50, 0, 0, 0, 500, true, 0);
        // The four players differ only in name, the float factor, the owned flag (true for the
        // first only) and the last argument: 0, 6, 12 and 18.
        Player newPlayer2 = new Player(System.Guid.NewGuid().ToString("N"), "player_battle_02", 1.1f, 1, 50, 0, 0, 0, 500, false, 6);
        Player newPlayer3 = new Player(System.Guid.NewGuid().ToString("N"), "player_battle_03", 1.2f, 1, 50, 0, 0, 0, 500, false, 12);
        Player newPlayer4 = new Player(System.Guid.NewGuid().ToString("N"), "player_battle_04", 1.5f, 1, 50, 0, 0, 0, 500, false, 18);
        //创建新用户所拥有的全部宠物
        Pet newPet1 = new Pet(System.Guid.NewGuid().ToString("N"), "pet_fish", 1, GlobalDataManager.petUpgradeMaxLv, GlobalDataManager.base_petUpgradeGold, 0, GlobalDataManager.base_petAttackUpgrade, 0.0, true, 0);
        // Only the fish pet is marked owned; the other two share the value 25000 in the last
        // position.
        Pet newPet2 = new Pet(System.Guid.NewGuid().ToString("N"), "pet_seal", 1, GlobalDataManager.petUpgradeMaxLv, GlobalDataManager.base_petUpgradeGold, 0, GlobalDataManager.base_petAttackUpgrade, 0.0, false, 25000);
        Pet newPet3 = new Pet(System.Guid.NewGuid().ToString("N"), "pet_parrot", 1, GlobalDataManager.petUpgradeMaxLv, GlobalDataManager.base_petUpgradeGold, 0, GlobalDataManager.base_petAttackUpgrade, 0.0, false, 25000);
        //创建新用户所拥有的全部技能
        Skill newSkill1 = new Skill(System.Guid.NewGuid().ToString("N"), "MagicAttack", 25, true, 60, 1, 20);//魔法攻击LV1初始值
        Skill newSkill2 = new Skill(System.Guid.NewGuid().ToString("N"), "Shield", 20, false, 60, 1, 20);//魔法盾初始值
        Skill newSkill3 = new Skill(System.Guid.NewGuid().ToString("N"), "Blooding", 15, false, 60, 1, 20);//治疗术初始值
        //创建新用户所拥有的道具
        GameProp newProp1 = new GameProp(System.Guid.NewGuid().ToString("N"), "bomb", 1, 600);
        GameProp newProp2 = new GameProp(System.Guid.NewGuid().ToString("N"), "locator", 1, 200);
        GameProp newProp3 = new GameProp(System.Guid.NewGuid().ToString("N"), "tornado", 1, 900);
        //把道具都加入集合
        List<GameProp> gameProps = new List<GameProp>();
        gameProps.Add(newProp1);
        gameProps.Add(newProp2);
        gameProps.Add(newProp3);
        //把技能集合加入存储
        List<Skill> skills = new List<Skill>();
        skills.Add(newSkill1);
        skills.Add(newSkill2);
        skills.Add(newSkill3);
        //创建主角
        Hero hero = new Hero(System.Guid.NewGuid().ToString("N"), 250, 1, 1, 1, 3.0, 0.01f, 0.01f, 3, "(-12,-14, -10)", "(12, 12, 12)", skills);
        //创建4个角色的集合
        List<Player> newPlayerList = new List<Player>();
        newPlayerList.Add(newPlayer1);
        newPlayerList.Add(newPlayer2);
        newPlayerList.Add(newPlayer3);
        newPlayerList.Add(newPlayer4);
        //加入宠物
        List<Pet> petList = new List<Pet>();
        petList.Add(newPet1);
        petList.Add(newPet2);
        petList.Add(newPet3);
        //加入主角
        List<Hero> heroList = new List<Hero>();
        heroList.Add(hero);
        // The new User's current player, pet and hero are the same objects as the first entries of
        // their lists; this also makes the user current in memory without saving it, so it is
        // persisted only once SaveUserInfo is called.
        return GlobalDataManager.CurrentUser = new User(System.Guid.NewGuid().ToString("N"), "NewUser", 1500, 1, 5, DateTime.Now, newPlayer1, newPet1, hero, newPlayerList, petList, heroList, gameProps);
    }
    /// <summary>
    /// 弹出提示
    /// </summary>
    /// <param name="text"></param>
    /// <param name="delayTime"></param>
    public static void ShowTips(string text, float delayTime, Transform trans)
    {
        // Every tip panel still alive is destroyed first, so tips from this method do not pile up
        // on screen.
        if(tips.Count != 0)
        {
            foreach (GameObject item in tips)
            {
                if(item != null)
                {
                    GameObject.Destroy(item);
                }
            }
        }
        // The path is relative to a Resources folder; if no prefab is found there, resource is
        // null and Instantiate throws.
        GameObject resource = (GameObject)Resources.Load("Prefabs/UI/TipPanel");
        GameObject gameObject = (GameObject)GameObject.Instantiate(resource);
        gameObject.layer = LayerMask.NameToLayer("2dUI");
        // Assigning transform.parent keeps world scale, so localScale is set back to 1 afterwards
        // to size the panel in the parent's space.
        gameObject.transform.parent = trans;
        gameObject.transform.localScale = new Vector3(1, 1f, 1);
        tips.Add(gameObject);
        resource = null;
        // The prefab must carry a TipsUIControl component, otherwise tipScript is null and the
        // next line throws.
        TipsUIControl tipScript = gameObject.GetComponent<TipsUIControl>();
        tipScript.Text = text;
        tipScript.DelayTime = delayTime;
        tipScript.ISShow = true;
    }

}
