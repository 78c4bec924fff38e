/*
 * Bridges in-app purchases between the game and its Android host activity. SendMessageToAndroid
 * passes an integer product tag to the activity, and recMessageFromAndroid takes back a "tag,flag"
 * string and, on success, maps the tag to a grant: coins, energy, bomb and tornado props, or a
 * call into a UI control found under UICamera.mainCamera. Grants change
 * GlobalDataManager.CurrentUser and save it at once. Start makes sure
 * GlobalDataManager.gameSetting is loaded or created and then saved, and keeps this object alive
 * across scene loads.
 */
using UnityEngine;

public class ChinaMobileMM : MonoBehaviour {
	/// <summary>
	/// Holds the last raw string given to recMessageFromAndroid, written before any parsing.
	/// </summary>
	private string returnValue = string.Empty;

	/// <summary>
	/// Ordinals 0 to 19 are the integer tags exchanged with the Java side, so reordering or
	/// inserting members changes which grant a tag triggers.
	/// </summary>
	public enum commodityID
	{
		购买10个鸡腿,
		购买25个鸡腿,
		购买50个鸡腿,
		购买75个鸡腿,
		购买100个鸡腿,
		购买3000金币,
		购买7000金币,
		购买18000金币,
		购买38000金币,
		购买58000金币,
		购买宠物小钢豹,
		购买宠物鹦鹉宝宝,
		购买人物虾大星,
		购买人物虾老板,
		购买人物蜘蛛虾,
		购买首充大礼包,
		三次进入抢蛋大作战关卡,
		三次进入我爱记忆蛋关卡,
		三次进入疯狂砸怪物关卡,
		复活
	}
	// Use this for initialization

	void Start () {
		// Settings are loaded only while gameSetting is still null; a later Start keeps the
		// existing object.
		if (GlobalDataManager.gameSetting == null) {
						GlobalDataManager.gameSetting = new GameSettting ();
						
						string gameOption = GlobalFunctionManager.getLocalDataByKey (GameSettting.Name);
						// No saved text means a new player, who gets fresh defaults with tutorial
						// step 1 and isNewUser true; otherwise the saved settings are parsed and
						// marked as a returning player.
						if (gameOption.Equals (string.Empty) || gameOption == null) {
								GlobalDataManager.gameSetting.musicSwitch = true;
								GlobalDataManager.gameSetting.voiceSwitch = true;
								GlobalDataManager.gameSetting.isFirstPlay = true;
								GlobalDataManager.gameSetting.hadGetBigGift = false;
								GlobalDataManager.gameSetting.isTutorial = true;
								GlobalDataManager.gameSetting.step=1;
								GlobalDataManager.gameSetting.isNewUser = true;
						} else {
								GlobalDataManager.gameSetting = GlobalFunctionManager.StringToGamesetting (gameOption);
								GlobalDataManager.gameSetting.isNewUser = false;
						}
				}

		// Runs on every Start, so freshly created defaults are written to local storage at once.
		string str = GlobalFunctionManager.gamesettingToString (GlobalDataManager.gameSetting);
		GlobalFunctionManager.saveLocalData (GameSettting.Name, str);

		// Keeps this component across scene loads so purchase results still reach it.
		DontDestroyOnLoad (this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//发送信息给Android
	public void SendMessageToAndroid(int tag)
	{
		// Gets the current activity from UnityPlayer's static field and calls its
		// UnityIAPInterface method with the tag; the using blocks release the Java references
		// afterwards.
		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject javaObject = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				javaObject.Call("UnityIAPInterface",tag);
			}		
		}
	}

	//接收Android发过来的信息
	private void recMessageFromAndroid(string tagAndBool){
		returnValue = tagAndBool;
		// Example: "5,True" splits into tag 5 and flag true, so addCoin(3000) runs; "5,False"
		// returns before the tag is parsed. bool.Parse ignores letter case, and input with no
		// comma throws when str[1] is read.
		string[] str = tagAndBool.Trim().Split(',');
		bool flag = bool.Parse (str [1]);
		if (flag == false) {
						return;
				}
		int tag = int.Parse (str [0]);
		switch (tag) {
	   	 case (int)commodityID.购买10个鸡腿:
			addEnergy(10);
			break;
		case (int)commodityID.购买25个鸡腿:
			addEnergy(25);
			break;
		case (int)commodityID.购买50个鸡腿:
			addEnergy(50);
			break;
		case (int)commodityID.购买75个鸡腿:
			addEnergy(75);
			break;
		case (int)commodityID.购买100个鸡腿:
			addEnergy(100);
			break;
		case (int)commodityID.购买3000金币:
			addCoin(3000);
			break;
		case (int)commodityID.购买7000金币:
			addCoin(7000);
			break;
		case (int)commodityID.购买18000金币:
			addCoin(18000);
			break;
		case (int)commodityID.购买38000金币:
			addCoin(38000);
			break;
		case (int)commodityID.购买58000金币:
			addCoin(58000);
			break;
		case (int)commodityID.购买宠物小钢豹:
			Buypet2Success();
			break;
		case (int)commodityID.购买宠物鹦鹉宝宝:
			Buypet3Success();
			break;
		case (int)commodityID.购买人物虾大星:
			BuyPlayerSuccess();
			break;
		case (int)commodityID.购买人物虾老板:
			BuyPlayerSuccess();
			break;
		case (int)commodityID.购买人物蜘蛛虾:
			BuyPlayerSuccess();
			break;
		// The first-purchase bundle makes four separate user saves through the add methods, then
		// sets hadGetBigGift and saves the settings so the bundle state persists.
		case (int)commodityID.购买首充大礼包:
			addCoin(3000);
			addEnergy(10);
			addBomb(5);
			addTornado(2);
			GlobalDataManager.gameSetting.hadGetBigGift = true;
			string str1 = GlobalFunctionManager.gamesettingToString(GlobalDataManager.gameSetting);
			GlobalFunctionManager.saveLocalData(GameSettting.Name, str1);
			UICamera.mainCamera.transform.GetComponentInChildren<FirstGirftControl>().BuySuccess();
			break;
		// These three tags are accepted but grant nothing here.
		case (int)commodityID.三次进入抢蛋大作战关卡:
			break;
		case (int)commodityID.三次进入我爱记忆蛋关卡:
			break;
		case (int)commodityID.三次进入疯狂砸怪物关卡:
			break;
		case (int)commodityID.复活:
			RebornTheHero();
			break;
		}
	}

	/// <summary>
	/// Needs a PetSelectionControl somewhere under the UI camera; it is looked up on each call, not
	/// cached.
	/// </summary>
	private void Buypet2Success(){
		PetSelectionControl mPetSelectionControl = UICamera.mainCamera.gameObject.GetComponentInChildren<PetSelectionControl>();
		mPetSelectionControl.BuyPet2Success();
	}

	private void Buypet3Success(){
		PetSelectionControl mPetSelectionControl = UICamera.mainCamera.gameObject.GetComponentInChildren<PetSelectionControl>();
		mPetSelectionControl.BuyPet3Success();
	}

	private void BuyPlayerSuccess(){
		UpdatePlayerControl mUpdatePlayerControl = UICamera.mainCamera.gameObject.GetComponentInChildren<UpdatePlayerControl>();
		mUpdatePlayerControl.BuyPlayerSuccess ();
	}

	/// <summary>
	/// Each grant method sets GlobalDataManager.hehe and ends with SaveUserInfo, so a grant is
	/// persisted as soon as it is applied.
	/// </summary>
	private void addCoin(int coin)
	{
		GlobalDataManager.hehe = true;
		GlobalDataManager.CurrentUser.CurrentUserCoin += coin;
		GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
	}

	private void addBomb(int bomb)
	{
		GlobalDataManager.hehe = true;
		// Assumes GameProps holds an entry named "bomb"; Find returns null otherwise and the
		// increment throws.
		GlobalDataManager.CurrentUser.GameProps.Find(p => p.Name == "bomb").Count += bomb;
		GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
	}

	private void addTornado(int tornado)
	{
		GlobalDataManager.hehe = true;
		GlobalDataManager.CurrentUser.GameProps.Find(p => p.Name == "tornado").Count += tornado;
		GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
	}

	private void addEnergy(int energy)
	{
		GlobalDataManager.hehe = true;
		GlobalDataManager.CurrentUser.EnergyCount+= energy;
		GameObject obj = null;
		if (obj == null)
			obj = UICamera.mainCamera.transform.FindChild("UIPanel/EnergyPanel").gameObject;
		if (obj != null) {
			UIEnergyBarControl control=obj.GetComponent<UIEnergyBarControl>();
			control.TotalEnergyCount=(float)GlobalDataManager.CurrentUser.EnergyCount;
		}
		GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
	}

	//复活
	private void RebornTheHero(){
		// Tells the RebornInterfaceControl under the UI camera that the revive purchase succeeded.
		UICamera.mainCamera.transform.GetComponentInChildren<RebornInterfaceControl>().RebornSuccess();
	}
}
