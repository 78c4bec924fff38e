/*
 * Holds game-wide state in static fields: the current user and settings, scene and level tracking,
 * battle health values, and prop lists for the current, previous and extra scene. It also holds
 * fixed tables for sign-in rewards, achievements, pet upgrades and level backgrounds. The class is
 * not a MonoBehaviour, so these values last for the whole run and survive scene loads. Components
 * such as ChinaMobileMM and tornadoControl read and write them directly. The tables are parallel
 * arrays read by index, and each group has equal lengths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobalDataManager{

	//当前用户
	public static User CurrentUser;

	public static string gPropContainerName = "PropContainer";					//多道具父节点容器对象名
	public static string currentNormalSceneName = "BattleScene2";				//当前所加载的普通关卡名称
	public static string ChangeSceneName = string.Empty;						//要跳转的普通关卡名
	public static bool Block_IsCatchEgg = false;								//是否正在处于抓取蛋的超级场景
	public static int enterSuperSceneTimes = 0;									//玩家进入了多少次超级场景（抓取蛋） 
	public static int currentLevelTotalBlood_Hero = 1141;								//英雄的血量
	public static List<string> EnterSceneList = new List<string>();				//玩家进入场景列表
	public static bool isOpenNewLevel = false;
	public static int showInterfaceIndex=0;										//当前显示对应索引的界面
	public static bool isComefromNormal=false;									//主要用于在超级场景时返回到上一个普通场景 
	public static bool isMCShowOpenLevel = false;
	public static Monster SpuerSceneMonster = new Monster();					//超级场景的怪物
	public static bool isComefromSpuerScene=false;                              //主要用于在普通场景时返回到上一个超级场景 
	public static int MonsterCurBlood=1;                 //怪物的血量
	public static int HeroCurBlood=1;                    //英雄的血量
	public static bool isReborn = false;                         //英雄是不是复活

	public static bool g_isPause = false;

	/// <summary>
	/// Null means not yet loaded; ChinaMobileMM.Start uses this to decide whether to load or create
	/// settings.
	/// </summary>
	public static GameSettting gameSetting = null;            //游戏设置

	//关卡星数数据
	public static List<CensorshipPassData> CPassData = new List<CensorshipPassData>();     
	
	/// <summary>
	/// Starts null, unlike the other lists here, which start empty.
	/// </summary>
	public static List<Censorship> censorshipList = null;                   //普通模式解锁关卡


	public static int maxLevelCount = 31;                           //解锁程序每次最大能解锁的关卡数
	public static int gNormalCurCensorshipId=0;                     //在普通模式中记录褥的当前关卡ID

	/// <summary>
	/// Set to true by each ChinaMobileMM grant method.
	/// </summary>
	public static bool hehe = false;                     //我的总角色变化，hehe=true

	//道具说明数据
	public static List<PropIntroduceData> PropIntroduceDataList = new List<PropIntroduceData>(); 

	public static bool isCatchMidStone = false;                      //用来记录是否抓到中等白色物质（一个物质），用于产生极速白色物质		
	//当前场景的关卡
	public static Censorship gCurCensorship=new Censorship ();
	//当前场景的关卡ID
	public static int gCurCensorshipId=0;
	//模型中存在大妖怪或者神龙
	public static bool gHasShowFish=false;


	public static List<Prop> nestProp = new List<Prop>();								//鸟窝样式
	public static List<Prop> petProp = new List<Prop>();								//宠物样式
	public static List<Prop> airProp = new List<Prop>();								//在空中飞的样式
	public static List<Prop> battleProp = new List<Prop>();								//战争样式
	public static List<Prop> heroProp =new List<Prop>();                                //霸王龙样式

	public static Prop curCatchProp = new Prop();							//当前被抓的道具
	/// <summary>
	/// tornadoControl scans this list and removes the record of any prop it carries off.
	/// </summary>
	public static List<Prop> curSceneProp = new List<Prop>();				//当前场景的道具
	public static List<Prop> prSceneProp = new List<Prop>();				//上一个场景的道具
	public static List<Prop> tempSceneProp = new List<Prop>(); 				//额外的道具

	/// <summary>
	/// An untyped Hashtable, so keys and values are objects and need casts when read.
	/// </summary>
	public static Hashtable htObjectPool = new Hashtable();

	/// <summary>
	/// The four sign-in arrays have seven entries each and pair by index as minimum and maximum;
	/// each minimum is at most its maximum, and indices 2 and 3 give 0 drumsticks.
	/// </summary>
	public static int[] min_signInGold = new int[]{100, 200, 300, 450, 600, 700, 900};
	public static int[] max_signInGold = new int[]{120, 250, 350, 550, 650, 800, 950};
	public static int[] min_signInDrumstick = new int[]{1, 1, 0, 0, 1, 1, 1};
	public static int[] max_signInDrumstick = new int[]{2, 2, 0, 0, 3, 3, 4};

	public static string[] AchievementData1_Name = new string[]{
				"光辉8连击",
				"霸气12连击",
				"神奇15连击",
				"蛋技神人",
				"扯蛋霸主"};
	public static string[] AchievementData1_Describe = new string[]{
				"成功获得X次连击即可获得",
 				"成功获得X次连击即可获得",
 				"成功获得X次连击即可获得",  
				"同一关卡成功抓取X个珍珠",
				"同一关卡成功抓取X个红蛋，7个紫蛋"};
	/// <summary>
	/// The four AchievementData1 arrays are parallel by index: index 0 pairs the first name with a
	/// required count of 8 and an award of 3. Each later group follows the same layout with its own
	/// length of six, seven and six entries.
	/// </summary>
	public static int[] AchievementData1_requrtCount = new int[]{
				8,
				12,
				15,
				5,
				3};
	public static int[] AchievementData1_awardCount = new int[]{
				3,
				500,
				10,
				800,
				1000};

	public static string[] AchievementData2_Name = new string[]{
				"初露锋芒",
				"出彩新秀",
				"酷炫达人",
				"绝世奇才",
				"彪悍霸主",
				"雄霸天下"};
	public static string[] AchievementData2_Describe = new string[]{
				"获得X颗星",
				"获得X颗星",
				"获得X颗星",
				"获得X颗星",
				"获得X颗星",
				"获得X颗星"};
	public static int[] AchievementData2_requrtCount = new int[]{
				3,
				15,
				25,
				35,
				50,
				60};
	public static int[] AchievementData2_awardCount = new int[]{
				1,
				600,
				1200,
				1500,
				2500,
				3000};

	public static string[] AchievementData3_Name = new string[]{
				"双雄",
				"三剑客",
				"四人盟",
				"虾者新秀",
				"奇虾天兵",
				"皇子虾",
				"天下霸君"};
	public static string[] AchievementData3_Describe = new string[]{
				"成功购买X个角色",
				"成功购买X个角色",
				"成功购买X个角色",
				"角色升到X级",
				"角色升到X级",
				"角色升到X级",
				"角色升到X级"};
	public static int[] AchievementData3_requrtCount = new int[]{
				1,
				2,
				3,
				5,
				15,
				30,
				40};
	public static int[] AchievementData3_awardCount = new int[]{
				5,
				1500,
				10,
				1800,
				2500,
				2800,
				3500};

	public static string[] AchievementData4_Name = new string[]{
				"带宠新秀",
				"宠物爱主",
				"宠界守护者",
				"骑宠将士",
				"玩宠王者",
				"天宠至尊"};
	public static string[] AchievementData4_Describe = new string[]{
				"成功购买X个宠物",
				"成功购买X个宠物",
				"宠物升到X级",
				"宠物升到X级",
				"宠物升到X级",
				"宠物升到X级"};
	public static int[] AchievementData4_requrtCount = new int[]{
				1,
				2,
				5,
				15,
				30,
				40};
	public static int[] AchievementData4_awardCount = new int[]{
				5,
				1500,
				600,
				800,
				1500,
				2500};

	//宠物增强升级系统
	public static int petUpgradeMaxLv = 40;					//宠物最大升级值
	//宠物攻击力加成
	public static int base_petAttackUpgrade = 0;			//初始宠物攻击力加成值
	public static float add_petAttackUpgrade = 0.005f;		//每级增加的宠物攻击值加成
	//宠物速度加成
	public static int base_petSpeedUpgrade = 0;				//初始宠物速度加成值
	public static float add_petSpeedUpgrade = 0.01f;		//每级增加的宠物速度加成
	//宠物闪电加成持续时间
	public static int base_petSuperSceneUpgrade = 15;		//初始宠物闪电加成持续时间
	public static float add_petSuperSceneUpgrade = 0.5f;	//每级增加的宠物超级场景加成持续时间

	//宠物升级基础价格
	public static int base_petUpgradeGold = 250;			//初始升级价格
	public static int add_petUpgradeGold = 25;				//每级增加的价格值


	/// <summary>
	/// Holds 32 entries with values from 1 to 4, read by index.
	/// </summary>
	public static int[] censorshipBgIndex = new int[]{
		2, 1, 2, 1, 
		3, 3,
		4, 4, 4,
		2, 4, 2, 2,
		1, 1, 3, 3, 4, 4, 4,
		2, 2, 2, 1, 1, 1, 3, 3, 4, 3, 4, 4};
}
