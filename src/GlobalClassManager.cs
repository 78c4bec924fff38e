/*
 * Declares the game's plain data types: player settings, the user profile with its owned players,
 * pets, heroes and props, plus records for monsters, scene props, prop motion, level stars,
 * achievements and prop descriptions. Apart from one empty MonoBehaviour, these classes hold only
 * public fields and constructors that copy their arguments into them, with no further behavior.
 * Shared instances live in GlobalDataManager static fields such as CurrentUser and gameSetting,
 * and other components read and change the fields directly. Several classes carry static strings
 * that give a key text for a field or for the whole record.
 */
using UnityEngine;
using System.Collections.Generic;

//普通全局对象管理类
public class GlobalClassManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

//游戏设置
public class GameSettting
{
	public bool musicSwitch;					//背景声音开关
	public bool voiceSwitch;					//音效开关
	public System.DateTime lastSignInTime;		//上次签到时间
	public int ContinuousSignInCount;			//连续签到天数
	public bool isFirstPlay;					//是否为第一次进入游戏
	public bool hadGetBigGift;					//已经获得首冲大礼包
	public bool isTutorial;						//新手引导是否为第一次进入游戏
	/// <summary>
	/// Set true by ChinaMobileMM.Start when no saved settings exist, and false when they are
	/// loaded.
	/// </summary>
	public bool isNewUser;
	/// <summary>
	/// Set to 1 when ChinaMobileMM.Start creates fresh settings.
	/// </summary>
	public int step;



	/// <summary>
	/// Key under which the settings text is read and saved by ChinaMobileMM.Start and by the
	/// first-purchase bundle.
	/// </summary>
	public static string Name = "GameSettting";
}

//用户信息
public class User
{
	//用户编号
	public string ID;
	//用户姓名
	public string Name;
	//当前用户拥有金币数
	public int CurrentUserCoin;
	//抽卡免费次数
	public int FreeLotteryTimes;
	//用户体力值
	public double EnergyCount;
	//离开游戏时间
	public System.DateTime QuitTime;
	
    //当前正在使用的英雄
	public Player CurrentPlayer;
	//当前出战的宠物
	public Pet CurrentPet;
	//当前选中的英雄
	public Hero CurrentHero;
	//保存了这个玩家所有已拥有的游戏角色
	public List<Player> Players = new List<Player>();
	//保存了这个玩家所有已拥有的游戏宠物
	public List<Pet> Pets = new List<Pet>();	
	//玩家拥有的英雄
	public List<Hero> myHeros = new List<Hero>();
	//玩家拥有的道具
	public List<GameProp> GameProps = new List<GameProp>();
	
	
	/// <summary>
	/// Leaves the four lists as the empty lists from the field initializers.
	/// </summary>
	public User()
	{
		
	}
	
	/// <summary>
	/// Stores the given list references directly, replacing the initializer lists; a null argument
	/// leaves that list null.
	/// </summary>
	public User(string ID, string Name, int CurrentUserCoin, int FreeLotteryTimes, double EnergyCount, System.DateTime QuitTime,
	Player CurrentPlayer, Pet CurrentPet, Hero CurrentHero,
	List<Player> Players, List<Pet> Pets, List<Hero> myHeros,
	List<GameProp> gameProps)
	{
		this.ID = ID;
		this.Name = Name;
		this.CurrentUserCoin = CurrentUserCoin;
		this.FreeLotteryTimes = FreeLotteryTimes;
		this.EnergyCount = EnergyCount;
		this.QuitTime = QuitTime;

		this.CurrentPlayer = CurrentPlayer;
		this.CurrentPet = CurrentPet;
		this.CurrentHero = CurrentHero;

		this.Players = Players;
		this.Pets = Pets;
		this.myHeros = myHeros;
		this.GameProps = gameProps;
	}
}

//角色
public class Player
{
	//玩家ID
	public string ID;
	
	//玩家名称
	public string Name;
	
	//抓取速度
	public double CatchSpeed;
	
	//玩家的模型的当前等级
	public int CurrentLevel;
	
	//玩家的当前模型最大等级
	public int MaxLevel;
	
	//玩家的模型升到当前等级所需要花费的所有金币数
	public int CurrentLevelCoin;
	
	//英雄增加血量
	public int AddHeroBlood;
	
	//英雄增加攻击力
	public double AddHeroAttack;
	
	//英雄暴击率
	public double AddHeroCrit;
	
	//是否已经购买
	public bool HadBuy;
	
	//花费钻石数
	public int PlayerCost;
	
	
	public Player()
	{
		
	}
	//玩家
	public Player(string ID, string Name, float CatchSpeed, int CurrentLevel, int MaxLevel,
	int AddHeroBlood, double AddHeroAttack, double AddHeroCrit, int CurrentLevelCoin, bool HadBuy, int PlayerCost)
	{
		// CatchSpeed arrives as a float and widens to the double field; CurrentLevelCoin comes
		// after AddHeroCrit in the parameter list, not in field order.
		this.ID = ID;
		this.CurrentLevel = CurrentLevel;
		this.MaxLevel = MaxLevel;
		this.AddHeroAttack = AddHeroAttack;
		this.AddHeroBlood = AddHeroBlood;
		this.AddHeroCrit = AddHeroCrit;
		
		this.CurrentLevelCoin = CurrentLevelCoin;
		this.Name = Name;
		this.CatchSpeed = CatchSpeed;
		this.HadBuy = HadBuy;
		this.PlayerCost = PlayerCost;
	}
}

public class Hero
{
	//玩家ID
	public string ID;
	
	//英雄名称
	public string Name;
	
	//血量
	public int HP;
	
	//血量等级
	public int BloodLevel;
	
	//玩家的攻击伤害等级
	public int AttackLevel;

	// 暴击 
	public int CritLevel;
	
	//攻击频率
	public double AttackFrequency;
	
	//玩家的攻击时的伤害值
	public double Attack;
	
	//暴击率
	public double CritRate;
	
	//暴击伤害倍率
	public int CriticalStrikeForce;
	
	/// <summary>
	/// Position and scale are kept as strings here, unlike the Vector3 fields of Monster and Prop.
	/// </summary>
	public string localPosition;
	
	public string localScale;
	
	//玩家的技能
	public List <Skill>Skills;
	public Hero()
	{
		
	}
	//英雄
	public Hero(string ID, int HP, int BloodLevel, int AttackLevel, int CritLevel, double AttackFrequency, double Attack,
	double CritRate,  int CriticalStrikeForce, string localPosition, string localScale,
	List <Skill>Skills)
	{
		// The constructor takes no name, so Name stays null after it.
		this.ID = ID;
		this.HP = HP;
		this.BloodLevel = BloodLevel;
		this.AttackLevel = AttackLevel;
		this.CritLevel = CritLevel;
		this.AttackFrequency = AttackFrequency;
		this.Attack = Attack;
		this.CritRate = CritRate;
		this.CriticalStrikeForce = CriticalStrikeForce;
		this.localPosition = localPosition;
		this.localScale = localScale;
		this.Skills = Skills;
	}
}


//宠物
public class Pet
{
	//宠物编号
	public string ID;
	
	//宠物名称
	public string Name;
	
	//宠物等级
	public int CurrentLevel;
	
	//宠物的最大等级
	public int MaxLevel;
	
	//宠物的当前等级已经花费的金币数
	public int CurrentLevelCoin;
	
	//抓取速度增加
	public double CatchSpeedAdd;
	
	//攻击力度增加
	public double AttackAdd;
	
	//进入超级场景的时间增加
	public double SuperSceneTimeAdd;
	
	//是否已经购买了
	public bool HadBuy;
	
	//宠物价格
	public double PetCost;
	
	
	public Pet()
	{
		
	}
	//宠物
	public Pet(string ID, string Name, int CurrentLevel, int MaxLevel, int CurrentLevelCoin, double CatchSpeedAdd,
	double AttackAdd, double SuperSceneTimeAdd, bool HadBuy, double PetCost)
	{
		this.ID = ID;
		this.Name = Name;
		this.CurrentLevel = CurrentLevel;
		this.MaxLevel = MaxLevel;
		this.CurrentLevelCoin = CurrentLevelCoin;
		this.CatchSpeedAdd = CatchSpeedAdd;
		this.AttackAdd = AttackAdd;
		this.SuperSceneTimeAdd = SuperSceneTimeAdd;
		this.HadBuy = HadBuy;
		this.PetCost = PetCost;
	}
}

//技能
public class Skill
{
	//技能编号
	public string ID;
	//技能名称
	public string Name;
	//技能伤害值
	public int SkillDamage;
	//技能是否已开启
	public bool IsOpen;
	//技能冷却时间
	public double CoolingTime;
	
	public int SkillLevel;
	
	public int MaxLevel;
	
	public Skill()
	{
		
	}

	public Skill(string ID, string Name, int SkillDamage, bool IsOpen, double CoolingTime, int SkillLevel, int MaxLevel)
	{
		this.ID = ID;
		this.Name = Name;
		this.SkillDamage = SkillDamage;
		this.IsOpen = IsOpen;
		this.CoolingTime = CoolingTime;
		this.SkillLevel = SkillLevel;
		this.MaxLevel = MaxLevel;
	}
}

/// <summary>
/// Entries in User.GameProps are located by Name; for example, ChinaMobileMM adds to the counts of
/// the "bomb" and "tornado" entries.
/// </summary>
public class GameProp
{
	//道具编号
	public string ID;
	
	//道具名称
	public string Name;
	
	//道具数量
	public int Count;
	
	//道具消耗
	public double CostCoin;
	
	public GameProp()
	{
		
	}
	//道具
	public GameProp(string ID, string Name, int Count, double CostCoin)
	{
		this.ID = ID;
		this.Name = Name;
		this.Count = Count;
		this.CostCoin = CostCoin;
	}
}

//怪物
public class Monster
{
	//怪物ID
	public int Id;
	
	//血量
	public int HP;
	
	//攻击频率
	public float AttackFrequency;
	
	//怪物的攻击时的伤害值
	public int Attack;
	
	//暴击率
	public int CritRate;
	
	//暴击伤害倍率
	public int CriticalStrikeForce;
	
	//物体位置
	public Vector3 localPosition;
	
	//物体缩放
	public Vector3 localScale;
	
	/// <summary>
	/// Key texts, one per field, in lower camel case; the constant for Attack is named g_ATACK and
	/// holds "attack".
	/// </summary>
	public static string g_ID = "id";
	public static string g_HP = "hp";
	public static string g_ATTACKFREQUENCY = "attackFrequency";
	public static string g_ATACK = "attack";
	public static string g_CRITRATE = "critRate";
	public static string g_CRITICALSTRIKEFORCE = "criticalStrikeForce";
	public static string g_LOCALPOSITION = "localPosition";
	public static string g_LOCALSCALE = "localScale";
}

//道具基类
public class Prop
{
	//道具ID
	public int Id;
	
	//道具类型
	public PropType propType;
	
	//道具名称
	public string Name;
	
	//道具位置
	public Vector3 position;
	
	//道具缩放
	public Vector3 localScale;
	
	//道具价值
	public float worth;
	
	//道具速度
	public float catchSpeed;
	
	//速度、方向、大小信息
	public PropMotionClass propMotionClass;
	
	/// <summary>
	/// Key texts for the fields; propType uses "type" and propMotionClass uses "propmotion", so
	/// keys do not always match field names. tornadoControl matches scene objects named Name + "_"
	/// + Id against these records.
	/// </summary>
	public static string g_ID = "id";
	public static string g_PROPTYPE = "type";
	public static string g_NAME = "name";
	public static string g_POSITION = "position";
	public static string g_LOCALSCALE = "localScale";
	public static string g_WORTH = "worth";
	public static string g_CATCHSPEED = "catchSpeed";
	public static string g_PROPMOTION = "propmotion";	
}

//速度、方向、大小信息
public class PropMotionClass
{
	//左右运行速度
	public float a;
	
	//左右初始速度
	public float b;
	
	//在物体上方
	public bool Above;
	
	//对象名称
	public string CircleR_GBNameID;
	
	//当前在估算的矩阵位置
	public int curRectangularIndex;
	
	//当前在估算的三角形位置
	public int curTriangleIndex;
	
	//多个物体移动延迟时间
	public int lineDelay;
	
	//物体移动目标点
	public Vector3 LineTargetPoint;
	
	//物体运动方式
	public PropMotionManager.motionWay MotionWay;
	
	//在矩阵中的位置
	public int RectangularID;
	
	//大圆轨迹中心点
	public Vector2 Rposition;
	
	//大圆后半部分角度
	public float SectorAngle;
	
	//是否需要自身旋转
	public bool selfRotate;
	
	//Snake在全局范围内左右走动的时间间隔
	public float snakeInvokeTime;
	
	//三角形轨迹开始的时间差
	public int triangleStartTime;
	
	//xy轴线的速度
	public float XCoordinateSpeed;
	
	//横向占有的位置
	public float  Xspan;
	
	//竖向占有的位置
	public float Yspan;
	
	/// <summary>
	/// Key texts for the motion fields; most equal the field name, but CircleR_GBNameID uses
	/// "CircleR_GB".
	/// </summary>
	public static string A = "a";
	public static string B = "b";
	public static string ABOVE = "Above";
	public static string CIRCLER_GB_NAMEID = "CircleR_GB";
	public static string CUR_RECTANGULAR_INDEX = "curRectangularIndex";
	public static string CUR_TRIANGLE_INDEX = "curTriangleIndex";
	public static string LINE_DELAY = "lineDelay";
	public static string LINE_TARGET_POINT = "LineTargetPoint";
	public static string MOTION_WAY = "MotionWay";
	public static string RECTANGULAR_ID = "RectangularID";
	public static string R_POSITION = "Rposition";
	public static string SECTOR_ANGLE = "SectorAngle";
	public static string SELF_ROTATE = "selfRotate";
	public static string SNAKE_INVOKE_TIME = "snakeInvokeTime";
	public static string TRIANGLE_START_TIME = "triangleStartTime";
	public static string X_COORDINATE_SPEED = "XCoordinateSpeed";
	public static string X_SPAN = "Xspan";
	public static string Y_SPAN = "Yspan";
}

//关卡星数数据
public class CensorshipPassData
{
	//关卡ID
	public int Id;
	
	//通过该关卡获得的最大星级数
	public int StarLevel;
	
	/// <summary>
	/// Key text for the star records held in GlobalDataManager.CPassData.
	/// </summary>
	public static string name = "CensorshipPassData";
}

//成就数据
public class AchievementData
{
	//成就ID
	public int Id;
	
	//成就名称
	public string Name;
	
	//成就描述
	public string Describe;
	
	//成就类型
	public int Type;
	
	//达成成就的条件个数
	public int requrtCount;
	
	//达成成就得到的奖励的数量
	public int awardCount;
	
	//是否已经得到奖励了
	public bool isGet;
	
	//是否可以领取奖励
	public bool canGet;
	
	/// <summary>
	/// Key text for achievement records; GlobalDataManager holds four groups of parallel arrays
	/// whose names, descriptions, required counts and award counts line up with these fields.
	/// </summary>
	public static string g_KeyName = "AchievementData";
}

//道具说明数据
public class PropIntroduceData
{
	//名称
	public string Name;
	
	//说明
	public string Introduce;
	
	//等级
	public int level;
	
	//打击力度
	public int atkWorth;
	
	/// <summary>
	/// Key text for prop description records, kept in GlobalDataManager.PropIntroduceDataList.
	/// </summary>
	public static string g_KeyName = "PropIntroduceData";
}
