/*
 * Runs an energy-purchase panel where five buttons trade coins for energy, and ISShow or the close
 * button slides it in or out through AllUIManager. A purchase checks the user's coin balance,
 * deducts coins, adds energy, saves the user, refreshes the energy bar and shows a tip. If coins
 * are short, the panel is hidden and a coin-purchase panel is found or created and shown through
 * its own ISShow. buyEnergyInterface and closeButton must be assigned before Awake runs.
 */
using UnityEngine;

public class BuyEnergyControl : MonoBehaviour {
	public GameObject buyEnergyInterface;
	UIImageButton button_1;
	UIImageButton button_2;
	UIImageButton button_3;
	UIImageButton button_4;
	UIImageButton button_5;
	GameObject energyPanel;
	public UIImageButton closeButton;
	bool isShow;
	
	AllUIManager uiManager;

	GameObject buyCoinInterface;

	public bool ISShow
	{
		get
		{
			return isShow;
		}
		set
		{
			isShow = value;
			InterfaceShowControl();
		}
	}
	void Awake(){
		uiManager = AllUIManager.getInstance();



		button_1 = buyEnergyInterface.transform.FindChild("Sprite_01/Button_1").GetComponent<UIImageButton>();
		button_2 = buyEnergyInterface.transform.FindChild("Sprite_02/Button_2").GetComponent<UIImageButton>();
		button_3 = buyEnergyInterface.transform.FindChild("Sprite_03/Button_3").GetComponent<UIImageButton>();
		button_4 = buyEnergyInterface.transform.FindChild("Sprite_04/Button_4").GetComponent<UIImageButton>();
		button_5 = buyEnergyInterface.transform.FindChild("Sprite_05/Button_5").GetComponent<UIImageButton>();
		UIEventListener.Get(button_1.gameObject).onClick = BuyEnergy;
		UIEventListener.Get(button_2.gameObject).onClick = BuyEnergy;
		UIEventListener.Get(button_3.gameObject).onClick = BuyEnergy;
		UIEventListener.Get(button_4.gameObject).onClick = BuyEnergy;
		UIEventListener.Get(button_5.gameObject).onClick = BuyEnergy;
		UIEventListener.Get(closeButton.gameObject).onClick = CloseButtonOnClick;
	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// The tier is chosen by button name: 6000 coins for 10 energy, 12000 for 25, 18000 for 50,
	/// 24000 for 75, 30000 for 100. With 7000 coins, button 1 leaves 1000 and adds 10 energy, while
	/// button 2 fails the check; a balance equal to the price is allowed and ends at zero.
	/// </summary>
	void BuyEnergy(GameObject button){
		if(button == null){
			return;
		}
		int useCoin = 0;
		int add = 0;
		if(button.name == button_1.name){
			if(GlobalDataManager.CurrentUser.CurrentUserCoin-6000 < 0)
			{
				NotEnoughCoinMethod();
				return;
			}
			GlobalDataManager.hehe = true;
			GlobalDataManager.CurrentUser.CurrentUserCoin -= 6000;
			GlobalDataManager.CurrentUser.EnergyCount += 10;
			GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
			useCoin = 6000;
			add = 10;
		}else if (button.name == button_2.name){
			if(GlobalDataManager.CurrentUser.CurrentUserCoin-12000 < 0)
			{
				NotEnoughCoinMethod();
				return;
			}
			GlobalDataManager.hehe = true;
			GlobalDataManager.CurrentUser.CurrentUserCoin -= 12000;
			GlobalDataManager.CurrentUser.EnergyCount += 25;
			GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
			useCoin = 12000;
			add = 25;
		}else if (button.name == button_3.name){
			if(GlobalDataManager.CurrentUser.CurrentUserCoin-18000 < 0)
			{
				NotEnoughCoinMethod();
				return;
			}
			GlobalDataManager.hehe = true;
			GlobalDataManager.CurrentUser.CurrentUserCoin -= 18000;
			GlobalDataManager.CurrentUser.EnergyCount += 50;
			GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
			useCoin = 18000;
			add = 50;
		}else if (button.name == button_4.name){
			if(GlobalDataManager.CurrentUser.CurrentUserCoin-24000 < 0)
			{
				NotEnoughCoinMethod();
				return;
			}
			GlobalDataManager.hehe = true;
			GlobalDataManager.CurrentUser.CurrentUserCoin -= 24000;
			GlobalDataManager.CurrentUser.EnergyCount += 75;
			GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
			useCoin = 24000;
			add = 75;
		}else if (button.name == button_5.name){
			if(GlobalDataManager.CurrentUser.CurrentUserCoin-30000 < 0)
			{
				NotEnoughCoinMethod();
				return;
			}
			GlobalDataManager.hehe = true;
			GlobalDataManager.CurrentUser.CurrentUserCoin -= 30000;
			GlobalDataManager.CurrentUser.EnergyCount += 100;
			GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
			useCoin = 30000;
			add = 100;
		}
		// If no button name matched, useCoin and add stay 0, and the bar refresh and the tip still
		// run with those zero amounts.
		GameObject energyControlObject = null;
		if(energyControlObject==null){
			// The energy bar is looked up at UIPanel/EnergyPanel under the UI camera, and its
			// total is set from the updated energy count.
			energyControlObject = UICamera.mainCamera.transform.FindChild("UIPanel/EnergyPanel").gameObject;
		}
		if(energyControlObject!=null){
			UIEnergyBarControl energy = energyControlObject.GetComponent<UIEnergyBarControl>();
			energy.TotalEnergyCount = (float)GlobalDataManager.CurrentUser.EnergyCount;
		}
		GlobalFunctionManager.ShowTips("花费"+useCoin+"金币购买"+add+"体力成功！",0f,transform.parent);
	}

	void InterfaceShowControl(){
		if(isShow==true && buyEnergyInterface.activeSelf==false){
			uiManager.InterfaceSlideIn(
				buyEnergyInterface,
				null,
				true,
				null
			);
		}else if(isShow == false && buyEnergyInterface.activeSelf == true){
			uiManager.InterfaceSlideOut(
				buyEnergyInterface,
				"SlideOutReady",
				false,
				this.gameObject
			);
		}
	}
	/// <summary>
	/// Runs by name from InterfaceSlideOut with this object as receiver, hiding the panel and
	/// resetting its world position to the origin.
	/// </summary>
	void SlideOutReady(){
		buyEnergyInterface.SetActive(false);
		buyEnergyInterface.transform.position = new Vector3(0f,0f,0f);
	}
	void CloseButtonOnClick(GameObject button){
		if(button == null){
			return;
		}

		ISShow = false;
	}

	void NotEnoughCoinMethod(){
		// The coin panel is opened first, then the tip is shown under this object's parent.
		BuyCoinButtonOnClick();
		GlobalFunctionManager.ShowTips("金币不足 请购买",1f,transform.parent);
	}

	void BuyCoinButtonOnClick(){
		// The energy panel is hidden at once, with no slide-out, before the coin panel appears.
		buyEnergyInterface.SetActive(false);
		if(buyCoinInterface==null)
		{
			// Looks for an existing BuyCoinInterface(Clone) two levels above the energy panel, the
			// name Unity gives instantiated copies; once found or created, the reference is cached
			// for later calls.
			Transform tempBuyCoinInterface = buyEnergyInterface.transform.parent.transform.parent.FindChild("BuyCoinInterface(Clone)");
			if(null==tempBuyCoinInterface)
			{
				// When none exists, the prefab is loaded from Resources, put on the 2dUI layer and
				// parented under UIPanel with unit scale and zero local position.
				Object buyCoinPrefab = Resources.Load("Prefabs/UI/BuyCoinInterface");
				buyCoinInterface = Instantiate(buyCoinPrefab) as GameObject;
				
				buyCoinPrefab = null;
				buyCoinInterface.layer = LayerMask.NameToLayer("2dUI");
				buyCoinInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
				buyCoinInterface.transform.localScale = new Vector3(1f,1f,1f);
				buyCoinInterface.transform.localPosition = new Vector3(0f,0f,0f);
			}else{
				buyCoinInterface = tempBuyCoinInterface.gameObject;
			}
		}
		// The coin panel's ISShow setter slides it in only if it is not already active.
		buyCoinInterface.GetComponent<BuyCoinInterfaceControl>().ISShow = true;
	}
}
