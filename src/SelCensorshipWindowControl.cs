/*
 * Runs the map's level-entry window: it shows the level number and the player's bomb, locator and
 * tornado counts, sells one of each prop for coins, and starts the level. Awake picks the tutorial
 * or normal background, fills the counts and wires every button. Setting ISShow slides the window
 * in or out and clears MapPathControl.isFinishMove. Go spends one energy, locks the buttons and
 * runs a coroutine that shows the loading screen and loads BattleScene2; running short of coins or
 * energy hides the window and opens the matching shop, creating it from a prefab when none exists.
 */
using UnityEngine;
using System.Collections;

public class SelCensorshipWindowControl : MonoBehaviour {
	public GameObject mapCensorshipWindowInterface;
	
	public UIImageButton closeButton;
	public UIImageButton goButton;
	
	public UILabel title;
	
	public UIImageButton buyButton_1;
	public UIImageButton buyButton_2;
	public UIImageButton buyButton_3;
	
	public UILabel count_bomb;
	public UILabel count_locator;
	public UILabel count_tornado;
	
	private AllUIManager uiManager ;
	
	private User currentUser;
	private bool isShow;
	
	public bool ISShow {
		get {
			return isShow;
		}
		set {
			isShow = value;
			MapPathControl.isFinishMove = false;
			InterfaceShowControl();
			// Counts are refreshed on each show, so changes made while the window was hidden
			// appear.
			if (isShow == true)
			{
				count_bomb.text ="x"+ currentUser.GameProps.Find(p => p.Name == "bomb").Count.ToString();
				count_locator.text ="x"+ currentUser.GameProps.Find(p => p.Name == "locator").Count.ToString();
				count_tornado.text ="x"+ currentUser.GameProps.Find(p => p.Name == "tornado").Count.ToString();
			}
		}
	}

	private GameObject energyInterface;		// 购买体力界面
	private GameObject buyCoinInterface;	// 购买金币界面

	// Use this for initialization
	void Awake () {
		
		uiManager = AllUIManager.getInstance();
		currentUser = GlobalDataManager.CurrentUser;
		if (GlobalDataManager.gameSetting.isTutorial == true)
		{
			mapCensorshipWindowInterface.transform.FindChild ("Bg/NewSprite").gameObject.SetActive (true);
			mapCensorshipWindowInterface.transform.FindChild ("Bg/Sprite").gameObject.SetActive (false);
			title.gameObject.SetActive (false);
		}
		else
		{
			mapCensorshipWindowInterface.transform.FindChild ("Bg/NewSprite").gameObject.SetActive (false);
			mapCensorshipWindowInterface.transform.FindChild ("Bg/Sprite").gameObject.SetActive (true);
			title.gameObject.SetActive (true);			
		}
		goButton.isEnabled = true;
		count_bomb.text ="x"+ currentUser.GameProps.Find(p => p.Name == "bomb").Count.ToString();
		count_locator.text ="x"+ currentUser.GameProps.Find(p => p.Name == "locator").Count.ToString();
		count_tornado.text ="x"+ currentUser.GameProps.Find(p => p.Name == "tornado").Count.ToString();
		
		// All three buy buttons share one handler, which tells them apart by the clicked object's
		// name.
		UIEventListener.Get (buyButton_1.gameObject).onClick = BuyPropsButtonOnClick;
		UIEventListener.Get (buyButton_2.gameObject).onClick = BuyPropsButtonOnClick;
		UIEventListener.Get (buyButton_3.gameObject).onClick = BuyPropsButtonOnClick;
		
		UIEventListener.Get (closeButton.gameObject).onClick = CloseButtonOnClick;
		UIEventListener.Get (goButton.gameObject).onClick = JumpToCensorship;
	}
	
	void Start () {
	
	}

	void Update () {
	
	}

	private void BuyPropsButtonOnClick(GameObject button)
	{
		Debug.Log ("button"+button.name);
		
		GlobalDataManager.hehe = true;
		if (button.name == buyButton_1.name)
		{		
			
			GameProp prop = currentUser.GameProps.Find(p => p.Name == "bomb");
			// The purchase goes ahead when coins minus cost is zero or more: with 50 coins a
			// 50-coin bomb leaves 0 and succeeds, while a 60-coin one gives -10 and opens the coin
			// shop instead.
			if (currentUser.CurrentUserCoin - prop.CostCoin < 0)
			{
				NotEnoughCoinMethod();
				return;
			}
			// Coins are taken as the cost cast to int and the count grows by one; the label and a
			// tip then show the new state.
			currentUser.CurrentUserCoin -=(int)prop.CostCoin;
			prop.Count += 1;
			
			count_bomb.text = "x" + prop.Count.ToString();
			
			
			string tips = "花费" + prop.CostCoin + "金币购买炸弹成功";
			GlobalFunctionManager.ShowTips(tips, 0f, this.transform.parent);
		}
		
		else if (button.name == buyButton_2.name)
		{			
			
			GameProp prop = currentUser.GameProps.Find(p => p.Name == "locator");
			if (currentUser.CurrentUserCoin - prop.CostCoin < 0)
			{
				
				NotEnoughCoinMethod();
				
				return;
			}
			prop.Count += 1;
			currentUser.CurrentUserCoin -=(int)prop.CostCoin;			
			
			count_locator.text = "x"+prop.Count.ToString();
			string tips = "花费" + prop.CostCoin + "金币购买瞄准器成功";
			GlobalFunctionManager.ShowTips(tips, 0f, this.transform.parent);
		}
		
		else if (button.name == buyButton_3.name)
		{			
			
			GameProp prop = currentUser.GameProps.Find(p => p.Name == "tornado");
			if (currentUser.CurrentUserCoin - prop.CostCoin < 0)
			{
				
				NotEnoughCoinMethod();
				return;
			}
			prop.Count += 1;
			currentUser.CurrentUserCoin -= (int)prop.CostCoin;
			
			count_tornado.text = "x"+prop.Count.ToString();
			string tips = "花费" + prop.CostCoin + "金币购买龙卷风成功";
			GlobalFunctionManager.ShowTips(tips, 0f, this.transform.parent);
		}
		
		// Saves the user after any click that wasn't stopped for lack of coins, including one
		// whose name matches none of the three buttons.
		GlobalFunctionManager.SaveUserInfo(currentUser);
	}
	
	private void JumpToCensorship(GameObject button)
	{
		UIEnergyBarControl energyBarControl = this.transform.parent.FindChild ("EnergyPanel").GetComponent<UIEnergyBarControl>();
		// A missing EnergyPanel control or a false result from MinusEnergy(1) opens the energy
		// shop and leaves every button as it was.
		if (energyBarControl != null && energyBarControl.MinusEnergy (1) ==true)
		{
			goButton.isEnabled = false;
			Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.FlyChickenLeg;
		}
		else
		{
			NotEnoughEnergy ();
			return ;
		}
		
		// Locks every button on the window and the coin shop button so nothing else can run during
		// the delay before the scene loads.
		buyButton_1.isEnabled =false;
		buyButton_2.isEnabled = false;
		buyButton_3.isEnabled = false;
		closeButton.isEnabled = false;
		
		GameObject coinBuyButton = this.transform.parent.FindChild ("CoinPanel/CoinSprite/CoinSprite/BuyCoinButton").gameObject;
		coinBuyButton.GetComponent<UIImageButton>().isEnabled = false;
		StartCoroutine (WaitForJumpToNewScene());
	}
	
	private IEnumerator WaitForJumpToNewScene()
	{
		
		// The first wait leaves 2.7 seconds before the loading screen appears and the second 1.5
		// more, so the scene load starts about 4.2 seconds after Go.
		yield return new WaitForSeconds (2.7f);
		
		this.transform.parent.FindChild ("Loading").GetComponent<LoadingControl>().IsShow = true;
		uiManager.DynamicDisplay (goButton.gameObject, false, string.Empty, this.gameObject);
		yield return new WaitForSeconds (1.5f);
		MapPathControl.isFinishMove = false;
		
		// The chosen level id is copied to gNormalCurCensorshipId before the scene changes, and
		// BattleScene2 is appended to EnterSceneList on every entry.
		GlobalDataManager.gNormalCurCensorshipId = GlobalDataManager.gCurCensorshipId;
		
		GlobalDataManager.EnterSceneList.Add("BattleScene2");
		
		GlobalDataManager.ChangeSceneName = "BattleScene2";
		Application.LoadLevelAsync ("BattleScene2");
		
	}
	
	private void InterfaceShowControl() {
		if (isShow == true && mapCensorshipWindowInterface.activeSelf == false) {
			// Integer addition runs before the string join, so a gCurCensorshipId of 4 shows as
			// "5".
			title.text = GlobalDataManager.gCurCensorshipId +1 +"";
			// Re-enables the buttons that JumpToCensorship locked, each time the window slides in.
			buyButton_1.isEnabled = true;
			buyButton_2.isEnabled = true;
			buyButton_3.isEnabled = true;
			closeButton.isEnabled = true;
			uiManager.InterfaceSlideIn(mapCensorshipWindowInterface, null, true);
		}
		
		else if (isShow == false && mapCensorshipWindowInterface.activeSelf == true) {
			
			// SlideOutReady has no direct caller here; its name and this object are handed to
			// InterfaceSlideOut, and it deactivates the window and puts it back at the world
			// origin.
			uiManager.InterfaceSlideOut(mapCensorshipWindowInterface, "SlideOutReady", false, this.gameObject);
		}
	}
	
	private void SlideOutReady () {
		mapCensorshipWindowInterface.SetActive (false);
		mapCensorshipWindowInterface.transform.position = new Vector3 (0f, 0f, 0f);
	}
	
	private void CloseButtonOnClick(GameObject button)
	{
		if (button == null)
		{
			return;
		}
		ISShow = false;
		MapPathControl.isFinishMove = false;
	}

	private void NotEnoughEnergy()
	{
		// Hides the window at once, without a slide and without changing isShow, before the energy
		// shop is shown.
		mapCensorshipWindowInterface.SetActive (false);
		if (energyInterface == null)
		{
			// Reuses an existing energy shop under the grandparent; the instance is cached in
			// energyInterface afterwards.
			Transform obj =this.transform.parent.transform.parent.FindChild ("BuyEnergyInterface(Clone)");
			if (obj == null)
			{
				// With no existing instance, the prefab is loaded and the copy is placed on the
				// 2dUI layer under this window's parent at unit scale and zero local position.
				Object resource = Resources.Load ("Prefabs/UI/BuyEnergyInterface");
				energyInterface = (GameObject)Instantiate(resource);
				resource = null;
				
				energyInterface.layer = LayerMask.NameToLayer("2dUI");
				energyInterface.transform.parent = this.transform.parent;
				energyInterface.transform.localScale = new Vector3(1f, 1f, 1f);
				energyInterface.transform.localPosition = new Vector3(0f, 0f, 0f);
				energyInterface.SetActive (true);
			}
			else
			{
				energyInterface = obj.gameObject;
			}
		}
		MapPathControl.isFinishMove = false;
		BuyEnergyControl control = energyInterface.GetComponent<BuyEnergyControl> ();
		control.ISShow = true;
		GlobalFunctionManager.ShowTips ("体力不足 请购买", 1f, this.transform.parent);
	}
	
	// 金币不足
	private void NotEnoughCoinMethod()
	{
		// Mirrors NotEnoughEnergy for the coin shop, except that a newly created instance isn't
		// set active here before its ISShow is set.
		mapCensorshipWindowInterface.SetActive (false);
		if (buyCoinInterface == null)
		{
			Transform obj =this.transform.parent.transform.parent.FindChild ("BuyCoinInterface(Clone)");
			if (obj == null)
			{
				Object resource = Resources.Load ("Prefabs/UI/BuyCoinInterface");
				buyCoinInterface = (GameObject)Instantiate(resource);
				resource = null;
				
				buyCoinInterface.layer = LayerMask.NameToLayer("2dUI");
				buyCoinInterface.transform.parent = this.transform.parent;
				buyCoinInterface.transform.localScale = new Vector3(1f, 1f, 1f);
				buyCoinInterface.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			else
			{
				buyCoinInterface = obj.gameObject;
			}
		}
		
		MapPathControl.isFinishMove = false;
		BuyCoinInterfaceControl control = buyCoinInterface.GetComponent<BuyCoinInterfaceControl> ();
		control.ISShow = true;
		GlobalFunctionManager.ShowTips ("金币不足 请购买", 1f, this.transform.parent);
	}
}
