/*
 * Drives the pet selection panel, which has a paid lucky-draw egg and three pet slots (fish, seal,
 * parrot) that can be bought, upgraded and chosen as the user's current pet. InitData runs once
 * from Start: it finds the child widgets by path, reads the pets from
 * GlobalDataManager.CurrentUser and fills in labels, cost buttons, locks and toggles. Start then
 * wires the click handlers. Purchases and upgrades change the shared user object, refresh the
 * labels and save through GlobalFunctionManager. Each frame, Update spins the current pet model
 * and runs the egg's idle shake or its hard shake.
 */
using UnityEngine;
using System;
using System.Collections;

public class PetSelectionControl : MonoBehaviour {

	public GameObject petSelectionInterface;

	public GameObject pet_Egg;
	public GameObject pet_Fish;
	public GameObject pet_Parrot;
	public GameObject pet_Seal;
	private Animation ani_Fish;
	private Animation ani_Parrot;
	private Animation ani_Seal;

	public UIImageButton buyCoinButton;
	public UIImageButton closeButton;

	private GameObject buyCoinInterface;

	private GameObject egg;

	/// <summary>
	/// iTween parameter sets built once in InitData: a single punch used for the idle shake and a
	/// looping shake used for the draw animation.
	/// </summary>
	private Hashtable eggShakeHT;
	private Hashtable eggHardShake;

	/// <summary>
	/// Seconds left until the next idle egg punch; it counts down in EggShakeControl and is reset
	/// to 3.
	/// </summary>
	private float timeSpanForEggShake=3;

	private float rotateSpeed=15;

	private int selectedIndex=1;

	private UILabel totalCoinLabel;


	private UIImageButton button_01;
	//宠物2
	private UIToggle pet_02;
	/// <summary>
	/// Slot suffixes run one ahead of the pet fields: slot _02 shows myPet_01 (fish), _03 shows
	/// myPet_02 (seal) and _04 shows myPet_03 (parrot). Slot 01 holds the draw button.
	/// </summary>
	private GameObject selectedSprite_02;
	private UIImageButton button_02;
	private UILabel levelLabel_02;
	private UILabel addPercentLabel_02;
	private UILabel describleLabel_02;
	//宠物3	
	private UIToggle pet_03;
	private GameObject selectedSprite_03;
	private UIImageButton button_03;
	private UILabel levelLabel_03;
	private UILabel addPercentLabel_03;
	private GameObject lock_03;
	private UILabel describleLabel_03;
	//宠物4	
	private UIToggle pet_04;
	private GameObject selectedSprite_04;
	private UIImageButton button_04;
	private UILabel levelLabel_04;
	private UILabel addPercentLabel_04;
	private GameObject lock_04;
	private UILabel describleLabel_04;


	private Ray ray;
	private RaycastHit hit;
	private bool changePet=false;

	//My Pets
	private Pet myPet_01;
	/// <summary>
	/// Set once in InitData from CurrentUser.Pets by name, and written back in that order by
	/// SaveInfo.
	/// </summary>
	private Pet myPet_02;
	private Pet myPet_03;

	private bool isShow;

	private AllUIManager uiManager;

	/// <summary>
	/// Setting this slides the panel in or out through InterfaceShowControl. On show it also turns
	/// all three models back to the 148° Y facing.
	/// </summary>
	public bool ISShow { 
		get{ 
			return isShow; 
		} 
		set{ 
			this.isShow = value;

			InterfaceShowControl();

			if (isShow) {
				pet_Fish.transform.localEulerAngles = new Vector3 (0, 148, 0);
				pet_Parrot.transform.localEulerAngles = new Vector3 (0, 148, 0);
				pet_Seal.transform.localEulerAngles = new Vector3 (0, 148, 0);
			}
		} 
	}

	/// <summary>
	/// True for the 0.5 s after a draw. While it is set, Update runs the hard shake instead of the
	/// timed idle punch.
	/// </summary>
	private bool isHardShake=false;
	private bool canRotate=false;
	private GameObject gameObj;
	/// <summary>
	/// Re-entry guard for UpdatePet. Every return path in UpdatePet clears it again.
	/// </summary>
	private bool isUpdating;


	// Use this for initialization
	void Awake () {
		// uiManager is fetched in Awake so it is ready before anything sets ISShow.
		uiManager = AllUIManager.getInstance ();
	}

	/// <summary>
	/// InitData must come first because it finds button_01 to button_04 and the toggles that the
	/// listeners below are attached to.
	/// </summary>
	void Start () {

		//初始化数据
		InitData ();

		UIEventListener.Get (buyCoinButton.gameObject).onClick = BuyCoinButtonOnClick;
		UIEventListener.Get (closeButton.gameObject).onClick = CloseButtonOnClick;

		UIEventListener.Get (button_01.gameObject).onClick = AwardButtonOnClick;
		UIEventListener.Get (button_02.gameObject).onClick = SecondButtonOnClick;
		UIEventListener.Get (button_03.gameObject).onClick = ThirdButtonOnClick;
		UIEventListener.Get (button_04.gameObject).onClick = ForthButtonOnClick;

		UIEventListener.Get (pet_02.gameObject).onClick = ChangeSelectedPet;
		UIEventListener.Get (pet_03.gameObject).onClick = ChangeSelectedPet;
		UIEventListener.Get (pet_04.gameObject).onClick = ChangeSelectedPet;

	}

	//蛋的定时摇晃
	private void EggShakeControl () {
		// Counts down by frame time and punches the egg once the counter reaches zero or below, so
		// the egg shakes about every 3 s while the panel is shown.
		if (timeSpanForEggShake <= 0) {
			ShakeEgg ();
			timeSpanForEggShake = 3;
		} else {
			timeSpanForEggShake -= Time.deltaTime;
		}
	}

	private void ShakeEgg () {
			iTween.PunchRotation(this.egg, eggShakeHT);
	}

	/// <summary>
	/// Precondition: the child paths must exist, and CurrentUser.Pets must contain pet_fish,
	/// pet_seal and pet_parrot, because Find returns null for a missing name and the fields are
	/// read without a check.
	/// </summary>
	private void InitData () {
		//抽取的button
		button_01 = transform.FindChild("PetSelectInterface/Pet_01/Image Button").gameObject.GetComponent<UIImageButton>();

		totalCoinLabel=transform.FindChild("PetSelectInterface/CoinSprite/CoinLabel").gameObject.GetComponent<UILabel>();

		//显示的蛋
		this.egg = transform.FindChild ("PetSelectInterface/EggSprite").gameObject;
		//旋转
		this.eggShakeHT = this.EggShakeHashtable ();

		this.eggHardShake = this.HardShakeHashtable ();

		//宠物2
		pet_02=transform.FindChild("PetSelectInterface/Pet_02").GetComponent<UIToggle>();
		if (pet_02 != null) {
			selectedSprite_02=pet_02.transform.FindChild("HadSelectedSprite").gameObject;
			button_02=pet_02.transform.FindChild("Image Button").gameObject.GetComponent<UIImageButton>();

			levelLabel_02=pet_02.transform.FindChild("LevelLabel").gameObject.GetComponent<UILabel>();
			addPercentLabel_02=pet_02.transform.FindChild("AddPercentLabel").gameObject.GetComponent<UILabel>();
			describleLabel_02=pet_02.transform.FindChild("DescribleLabel").gameObject.GetComponent<UILabel>();
		}
		//宠物3

		pet_03=transform.FindChild("PetSelectInterface/Pet_03").GetComponent<UIToggle>();
		if (pet_03 != null) {
			selectedSprite_03=pet_03.transform.FindChild("HadSelectedSprite").gameObject;
			button_03=pet_03.transform.FindChild("Image Button").gameObject.GetComponent<UIImageButton>();

			levelLabel_03=pet_03.transform.FindChild("LevelLabel").gameObject.GetComponent<UILabel>();
			lock_03=pet_03.transform.FindChild("LockSprite").gameObject;
			addPercentLabel_03=pet_03.transform.FindChild("AddPercentLabel").gameObject.GetComponent<UILabel>();
			describleLabel_03=pet_03.transform.FindChild("DescribleLabel").gameObject.GetComponent<UILabel>();
		}
		//宠物4

		pet_04=transform.FindChild("PetSelectInterface/Pet_04").GetComponent<UIToggle>();
		if (pet_04 != null) {
			selectedSprite_04=pet_04.transform.FindChild("HadSelectedSprite").gameObject;
			button_04=pet_04.transform.FindChild("Image Button").gameObject.GetComponent<UIImageButton>();

			levelLabel_04=pet_04.transform.FindChild("LevelLabel").gameObject.GetComponent<UILabel>();
			lock_04=pet_04.transform.FindChild("LockSprite").gameObject;
			addPercentLabel_04=pet_04.transform.FindChild("AddPercentLabel").gameObject.GetComponent<UILabel>();
			describleLabel_04=pet_04.transform.FindChild("DescribleLabel").gameObject.GetComponent<UILabel>();
		}

		ani_Fish = pet_Fish.GetComponent<Animation>();
		ani_Parrot = pet_Parrot.GetComponent<Animation>();
		ani_Seal = pet_Seal.GetComponent<Animation>();

		pet_Fish.transform.localEulerAngles=new Vector3(0,148,0);
		pet_Parrot.transform.localEulerAngles=new Vector3(0,148,0);
		pet_Seal.transform.localEulerAngles=new Vector3(0,148,0);

		myPet_01 = GlobalDataManager.CurrentUser.Pets.Find (p => p.Name == "pet_fish");
		myPet_02 = GlobalDataManager.CurrentUser.Pets.Find (p => p.Name == "pet_seal");
		myPet_03 = GlobalDataManager.CurrentUser.Pets.Find (p => p.Name == "pet_parrot");

		//宠物1一直可以购买
		levelLabel_02.text = myPet_01.CurrentLevel.ToString()+"级";
		ani_Fish.CrossFade("stand");
		ani_Fish.wrapMode = WrapMode.Loop;
		ani_Fish["stand"].speed = 1f;
		// A pet at or above petUpgradeMaxLv gets cost -1, which ResetButton shows as the max-level
		// text with no price.
		if (myPet_01.CurrentLevel >= GlobalDataManager.petUpgradeMaxLv) {
			ResetButton(button_02.gameObject,false,-1);
		} else {
			ResetButton(button_02.gameObject,true,GetNextLevelCoin(myPet_01));
		}
		// At level 1 the bonus label is hidden and only the generic description shows. UpdatePet
		// turns the label on at the first upgrade.
		if (myPet_01.CurrentLevel == 1) {
			describleLabel_02.text = "增加英雄攻击";
			addPercentLabel_02.gameObject.SetActive(false);
		} else {
			describleLabel_02.text = "英雄攻击加成";
			addPercentLabel_02.text = Math.Round (myPet_01.AttackAdd*100d,2).ToString()+"%";
		}

		//宠物2只有购买之后才能使用
		if (myPet_02.HadBuy) {
			levelLabel_03.text = myPet_02.CurrentLevel.ToString()+"级";
			ani_Seal.CrossFade("stand");
			ani_Seal.wrapMode = WrapMode.Loop;
			ani_Seal["stand"].speed = 0.25f;

			lock_03.SetActive(false);
			if (myPet_02.CurrentLevel >= GlobalDataManager.petUpgradeMaxLv) {
				ResetButton(button_03.gameObject,false,-1);
			} else {
				ResetButton(button_03.gameObject,true,GetNextLevelCoin(myPet_02));
			}
		} else {
			// An unbought pet shows its maximum level and its PetCost with the buy suffix.
			// isUpdate is false here, so ResetButton appends the buy suffix as long as the cost is
			// above zero.
			levelLabel_03.text="最高"+myPet_02.MaxLevel.ToString()+"级";
			lock_03.SetActive(true);
			ResetButton(button_03.gameObject,false,(int)myPet_02.PetCost);

		}
		// An unbought seal always gets the level-1 wording, whatever CurrentLevel holds.
		if (myPet_02.CurrentLevel == 1 || !myPet_02.HadBuy) {
			describleLabel_03.text = "增加扯取速度";
			addPercentLabel_03.gameObject.SetActive(false);
		} else {
			describleLabel_03.text = "扯取速度加成";
			addPercentLabel_03.text = Math.Round (myPet_02.CatchSpeedAdd*100d,2).ToString()+"%";
		}
		Debug.Log ("describleLabel_03.text " + describleLabel_03.text);
		//宠物3只有购买之后才能使用
		if (myPet_03.HadBuy) {
			levelLabel_04.text=myPet_03.CurrentLevel.ToString()+"级";
			ani_Parrot.CrossFade("stand");
			ani_Parrot.wrapMode = WrapMode.Loop;
			ani_Parrot["stand"].speed=0.4f;

			lock_04.SetActive(false);
			if (myPet_03.CurrentLevel >= GlobalDataManager.petUpgradeMaxLv) {
				ResetButton(button_04.gameObject,false,-1);
			} else {
				ResetButton(button_04.gameObject,true,GetNextLevelCoin(myPet_03));
			}
		}else{
			levelLabel_04.text="最高"+myPet_03.MaxLevel.ToString()+"级";
			lock_04.SetActive(true);
			ResetButton(button_04.gameObject,false,(int)myPet_03.PetCost);
		}
		if (myPet_03.CurrentLevel == 1 || !myPet_03.HadBuy) {
			describleLabel_04.text = "增加超级关卡扯取时间";
			addPercentLabel_04.gameObject.SetActive(false);
		} else {
			describleLabel_04.text = "奖励时间增加";
			// The parrot's bonus is shown in seconds, not as a percentage, so it is not multiplied
			// by 100.
			addPercentLabel_04.text = Math.Round (myPet_03.SuperSceneTimeAdd,2).ToString()+"s";
		}
		Debug.Log ("describleLabel_04.text " + describleLabel_04.text);

		//防止无法选择宠物2或者宠物3
		if (!myPet_02.HadBuy && !myPet_03.HadBuy) {
			// When neither paid pet is owned, all three toggles are disabled and the fish stays
			// the only choice. Otherwise each toggle is enabled only if its pet is owned. The fish
			// toggle is always enabled in that branch.
			pet_02.enabled=false;
			pet_03.enabled=false;
			pet_04.enabled=false;
		} else {
			pet_02.enabled=true;
			if (myPet_02.HadBuy) {
				pet_03.enabled=true;
			}else{
				pet_03.enabled=false;
			}
			if (myPet_03.HadBuy) {
				pet_04.enabled=true;
			}else{
				pet_04.enabled=false;
			}
		}

		// Marks the stored current pet as selected. A name outside these three cases leaves the
		// sprites and toggles as they were set in the editor.
		switch (GlobalDataManager.CurrentUser.CurrentPet.Name) {
		case "pet_fish":
			selectedSprite_02.SetActive(true);
			selectedSprite_03.SetActive(false);
			selectedSprite_04.SetActive(false);
			pet_02.value=true;
			pet_03.value=false;
			pet_04.value=false;
			break;
		case "pet_seal":
			selectedSprite_02.SetActive(false);
			selectedSprite_03.SetActive(true);
			selectedSprite_04.SetActive(false);
			pet_02.value=false;
			pet_03.value=true;
			pet_04.value=false;
			break;
		case "pet_parrot":
			selectedSprite_02.SetActive(false);
			selectedSprite_03.SetActive(false);
			selectedSprite_04.SetActive(true);
			pet_02.value=false;
			pet_03.value=false;
			pet_04.value=true;
			break;
		}

		totalCoinLabel.text=GlobalDataManager.CurrentUser.CurrentUserCoin.ToString();
	}
	
	// Update is called once per frame
	void Update () {

		// Runs every frame, even while the panel is hidden. Only the egg shaking depends on
		// isShow.
		PetRotateControl();

		if (isShow && !isHardShake) { //如果抽奖动画不在播
			//蛋的定时摇晃
			EggShakeControl();
		} else if (isHardShake) {	//开始动画
			// Called again every frame during the 0.5 s draw window. WaitForSecond stops the tween
			// by its "HardShake" name.
			iTween.ShakeRotation (egg,eggHardShake);
		}
	}

	private void PetRotateControl () {
		//旋转当前选中的宠物 其余宠物复位
		switch (GlobalDataManager.CurrentUser.CurrentPet.Name) {
		// Only the current pet spins. The other two are snapped back to the 148° Y facing every
		// frame.
		case "pet_fish":
			MouseDragRotate(pet_Fish);
			pet_Parrot.transform.localEulerAngles=new Vector3(0,148,0);
			pet_Seal.transform.localEulerAngles=new Vector3(0,148,0);
			break;
		case "pet_seal":
			MouseDragRotate(pet_Seal);
			pet_Fish.transform.localEulerAngles=new Vector3(0,148,0);
			pet_Parrot.transform.localEulerAngles=new Vector3(0,148,0);
			break;
		case "pet_parrot":
			MouseDragRotate(pet_Parrot);
			pet_Fish.transform.localEulerAngles=new Vector3(0,148,0);
			pet_Seal.transform.localEulerAngles=new Vector3(0,148,0);
			break;
		}

	}
	//宠物手动的旋转
	private void PetControl () {
		// Starts tracking when a press hits a collider on the 2dUI layer. While the press is held,
		// it spins the hit object if its name matches one of the three pet models. Releasing the
		// mouse stops the spin.
		if (Input.GetMouseButtonDown(0) && !canRotate) {

			canRotate=false;

			ray=UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit)) {

				this.gameObj=hit.collider.gameObject;

				if (gameObj.layer == LayerMask.NameToLayer("2dUI")) {
					canRotate = true;
				} else {
					canRotate = false;
				}
			}
		}else if(Input.GetMouseButtonUp(0)){
			canRotate=false;
		}
		if (canRotate && gameObj!=null) {
			if (gameObj.name == pet_Fish.name || gameObj.name == pet_Parrot.name || gameObj.name == pet_Seal.name) {
				MouseDragRotate(gameObj);
			}
		}
	}
	//改变选中的宠物
	private void ChangeSelectedPet (GameObject toggle) {
		// A disabled toggle marks the pet that is already current, so clicks on it are ignored.
		// Selecting a pet disables its own toggle, clears the other two, and re-enables the others
		// only for pets that are owned.
		if (toggle == null) {
			return;
		}
		UIToggle thisToggle=toggle.GetComponent<UIToggle>();
		if (!thisToggle.enabled) { //如果在有值的情况下失效 说明已经被选中 不需要重复操作
			return;
		}
		Debug.Log ("ChangeSelectedPet:" + toggle.name+"toggle.value:"+thisToggle.value);
		switch (toggle.name) {
		// The toggle's name decides the pet: Pet_02 is the fish, Pet_03 the seal and Pet_04 the
		// parrot. When a toggle is switched off, only its own sprite is hidden and the toggle
		// re-enabled; CurrentPet is left unchanged.
		case "Pet_02":
			if (thisToggle.value) {
				GlobalDataManager.CurrentUser.CurrentPet=myPet_01;
				pet_02.enabled=false;
				selectedSprite_02.SetActive(true);
				if (myPet_02.HadBuy) {
					pet_03.enabled=true;
				}
				selectedSprite_03.SetActive(false);
				pet_03.value=false;
				if(myPet_03.HadBuy){
					pet_04.enabled=true;
				}
				selectedSprite_04.SetActive(false);
				pet_04.value=false;
			}else{
				selectedSprite_02.SetActive(false);
				pet_02.enabled=true;
			}
			break;
		case "Pet_03":
			if (thisToggle.value) {
				// An unowned pet cannot become current, even if its toggle reports true.
				if (myPet_02.HadBuy) {
					GlobalDataManager.CurrentUser.CurrentPet=myPet_02;
					pet_03.enabled=false;
					selectedSprite_03.SetActive(true);
					selectedSprite_02.SetActive(false);
					pet_02.value=false;
					pet_02.enabled=true;
					if(myPet_03.HadBuy){
						pet_04.enabled=true;
					}
					selectedSprite_04.SetActive(false);
					pet_04.value=false;
				}
			}else{
				selectedSprite_03.SetActive(false);
				pet_03.enabled=true;
			}
			break;
		case "Pet_04":
			if (thisToggle.value) {
				if (myPet_03.HadBuy) {
					GlobalDataManager.CurrentUser.CurrentPet=myPet_03;
					selectedSprite_04.SetActive(true);
					pet_04.enabled=false;
					if (myPet_02.HadBuy) {
						pet_03.enabled=true;
					}
					selectedSprite_03.SetActive(false);
					pet_03.value=false;
					selectedSprite_02.SetActive(false);
					pet_02.value=false;
					pet_02.enabled=true;
				}
			}else{
				selectedSprite_04.SetActive(false);
				pet_04.enabled=true;
			}
			break;
		}

	}

	//宠物旋转
	private void MouseDragRotate (GameObject obj) {
		// Spins the model about Y at 2 × 20 = 40 degrees per second, scaled by frame time.
		obj.transform.Rotate(new Vector3(0,2*Time.deltaTime*20f,0));
	}

	/// <summary>
	/// Writes the cost text into the button's CostLabel child. A negative cost shows the max-level
	/// text. With isUpdate the upgrade suffix is added; otherwise the buy suffix is added only for
	/// a cost above zero. For example, (button, false, 0) shows just "0".
	/// </summary>
	private void ResetButton (GameObject button, bool isUpdate,int costValue) {
		UILabel costLabel=button.transform.FindChild("CostLabel").gameObject.GetComponent<UILabel>();
		if (costValue < 0) {
			costLabel.text="最大等级";
		} else {
			costLabel.text=costValue.ToString();
		}

		if (isUpdate) {
			costLabel.text=costLabel.text+" 升级";
		} else  if(costValue>0){
			costLabel.text=costLabel.text+" 购买";
		}
	}

	/// <summary>
	/// At level 1 the price is the stored CurrentLevelCoin. Above level 1 it is CurrentLevelCoin
	/// plus 10%, and Convert.ToInt32 rounds half to even. For example, 1000 gives 1100, and 1005
	/// gives 1105.5, which becomes 1106.
	/// </summary>
	private int GetNextLevelCoin(Pet pet){
		if (pet.CurrentLevel == 1) {
			return pet.CurrentLevelCoin;
		} else {
			float nextCoin = pet.CurrentLevelCoin + pet.CurrentLevelCoin/10f;
			Debug.Log ("Next Level Coin:"+nextCoin);
			return Convert.ToInt32(nextCoin);
		}
	}

	//宠物2
	private void SecondButtonOnClick (GameObject button) {
		// Upgrades the fish, which is always owned, then saves all three pets.
		if (button == null) {
			return;
		}

		UpdatePet(myPet_01);
		
		SaveInfo ();

	}
	//宠物3
	private void ThirdButtonOnClick (GameObject button) {
		if (button == null) {
			return;
		}

		if (!myPet_02.HadBuy) {
			// The balance check allows an exact match, so a balance of 25000 can buy the pet and
			// leaves 0. The fixed 25000 charged here is independent of the PetCost shown on the
			// button.
			if (GlobalDataManager.CurrentUser.CurrentUserCoin - 25000 < 0) {
				NotEnoughCoinMethod();
				return;
			}
			GlobalDataManager.hehe = true;
			GlobalDataManager.CurrentUser.CurrentUserCoin-=25000;
			totalCoinLabel.text=GlobalDataManager.CurrentUser.CurrentUserCoin.ToString();
			BuyPet2Success();
			GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
			GlobalFunctionManager.ShowTips ("购买宠物成功！",0,transform.parent);
		}else{
			
			UpdatePet (myPet_02);
			
			SaveInfo ();
		}

	}

	/// <summary>
	/// Unlocks the seal slot and starts its idle animation. It does not touch the description text,
	/// which stays at the level-1 wording.
	/// </summary>
	public void BuyPet2Success () {
		myPet_02.HadBuy=true;
		pet_03.enabled=true;
		
		lock_03.SetActive (false);
		
		levelLabel_03.text=myPet_02.CurrentLevel.ToString()+"级";
		addPercentLabel_03.text = Math.Round (myPet_02.CatchSpeedAdd*100d,2).ToString()+"%";
		
		ani_Seal.CrossFade("stand");
		ani_Seal.wrapMode = WrapMode.Loop;
		ani_Seal["stand"].speed = 0.25f;
		
		ResetButton(button_03.gameObject,true,GlobalDataManager.base_petUpgradeGold);
	}
	/**
	 * 购买宠物3
	 */
	public void BuyPet3Success () {
		// Same unlock flow as BuyPet2Success, for the parrot slot.
		myPet_03.HadBuy = true;
		pet_04.enabled=true;
		
		lock_04.SetActive (false);
		
		levelLabel_04.text=myPet_03.CurrentLevel.ToString()+"级";
		addPercentLabel_04.text = Math.Round (myPet_03.SuperSceneTimeAdd,2).ToString()+"s";
		
		ani_Parrot.CrossFade("stand");
		ani_Parrot.wrapMode = WrapMode.Loop;
		ani_Parrot["stand"].speed = 0.4f;
		
		ResetButton(button_04.gameObject,true,GlobalDataManager.base_petUpgradeGold);
	}
	//宠物4
	private void ForthButtonOnClick (GameObject button) {
		// Buys the parrot with the same fixed price and balance rule as the seal, or upgrades it
		// once it is owned.
		if (button == null) {
			return;
		}
		if (!myPet_03.HadBuy) {
			if (GlobalDataManager.CurrentUser.CurrentUserCoin - 25000 < 0) {
				NotEnoughCoinMethod();
				return;
			}
			GlobalDataManager.hehe = true;
			GlobalDataManager.CurrentUser.CurrentUserCoin-=25000;
			totalCoinLabel.text=GlobalDataManager.CurrentUser.CurrentUserCoin.ToString();
			BuyPet3Success();
			GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
			GlobalFunctionManager.ShowTips ("购买宠物成功！",0,transform.parent);
		} else {
			GlobalDataManager.hehe=true;
			UpdatePet (myPet_03);
			
			SaveInfo ();
		}

	}
	
	
	private void UpdatePet (Pet p) {
		// Chooses the branch by comparing the pet's Name with the three cached pets. The seal and
		// parrot branches also require HadBuy, so an unowned pet falls through and only the sound
		// and coin label steps run.
		if (isUpdating) {
			return;
		}
		isUpdating = true;
		// Each branch follows the same order: stop at MaxLevel, price the next level, check coins,
		// spend, raise the level, store the price as the new base, award any achievement, then
		// recompute the bonus and labels.
		if (p.Name == myPet_01.Name) {
			if (p.CurrentLevel >= p.MaxLevel) { //满级
				ResetButton(button_02.gameObject,false,-1);
				button_02.isEnabled = false;
				isUpdating=false;
				return ;
			}
			// The price is worked out before the level increment, so GetNextLevelCoin uses the old
			// level's base.
			int costPointValue = GetNextLevelCoin(p);
			if (GlobalDataManager.CurrentUser.CurrentUserCoin - costPointValue < 0) {
				Debug.Log("Sorry! You don't have enouth coin!");
				NotEnoughCoinMethod();
				isUpdating=false;
				return ;
			}
			// The first upgrade from level 1 switches the slot from the level-1 description to the
			// bonus wording and shows the bonus label.
			if (myPet_01.CurrentLevel == 1) {
				describleLabel_02.text = "英雄攻击加成";
				addPercentLabel_02.gameObject.SetActive(true);
			}
			GlobalDataManager.hehe=true;
			GlobalDataManager.CurrentUser.CurrentUserCoin-=costPointValue;
			myPet_01.CurrentLevel=myPet_01.CurrentLevel+1;
			// Storing the price paid makes it the base for the next price. Each level therefore
			// costs about 10% more than the last, compounded.
			myPet_01.CurrentLevelCoin=costPointValue;
			getAchievement(myPet_01.CurrentLevel);
			// Attack bonus is 0.025 plus 0.005 per level above 1. For example, level 3 gives
			// 0.035, shown as 3.5%.
			float addPoint =0.025f;
			for(int index=1;index<myPet_01.CurrentLevel;index++){
				addPoint+=0.005f;
			}
			myPet_01.AttackAdd=addPoint;
			levelLabel_02.text=myPet_01.CurrentLevel.ToString()+"级";
			addPercentLabel_02.text = Math.Round(myPet_01.AttackAdd*100d,2).ToString()+"%";

			ResetButton(button_02.gameObject,true,GetNextLevelCoin(myPet_01));
		}else if(myPet_02.HadBuy && p.Name==myPet_02.Name){
			if (p.CurrentLevel >= p.MaxLevel) { //满级
				ResetButton(button_03.gameObject,false,-1);
				button_03.isEnabled = false;
				isUpdating=false;
				return ;
			}
			int costPointValue = GetNextLevelCoin(p);
			if (GlobalDataManager.CurrentUser.CurrentUserCoin - costPointValue < 0) {
				Debug.Log("Sorry! You don't have enouth coin!");
				NotEnoughCoinMethod();
				isUpdating=false;
				return ;
			}
			if (myPet_02.CurrentLevel == 1) {
				describleLabel_03.text = "扯取速度加成";
				addPercentLabel_03.gameObject.SetActive(true);
			}
			GlobalDataManager.hehe=true;
			GlobalDataManager.CurrentUser.CurrentUserCoin-=costPointValue;
			myPet_02.CurrentLevel=myPet_02.CurrentLevel+1;
			myPet_02.CurrentLevelCoin=costPointValue;
			getAchievement(myPet_02.CurrentLevel);
			// Catch speed bonus is 0.01 per level above 1. For example, level 4 gives 0.03, shown
			// as 3%.
			float addPoint=0f;
			for(int index=1;index<myPet_02.CurrentLevel;index++){
				addPoint+=0.01f;
			}
			myPet_02.CatchSpeedAdd=addPoint;

			levelLabel_03.text=myPet_02.CurrentLevel.ToString()+"级";
			addPercentLabel_03.text = Math.Round(myPet_02.CatchSpeedAdd*100d,2).ToString()+"%";

			ResetButton(button_03.gameObject,true,GetNextLevelCoin(myPet_02));
		}else if(myPet_03.HadBuy && p.Name==myPet_03.Name){
			Debug.Log("myPet_03.Name"+myPet_03.Name+" p.Name"+p.Name);
			if (p.CurrentLevel >= p.MaxLevel) { //满级
				ResetButton(button_04.gameObject,false,-1);
				button_04.isEnabled = false;
				isUpdating=false;
				return ;
			}
			int costPointValue = GetNextLevelCoin(p);
			if (GlobalDataManager.CurrentUser.CurrentUserCoin - costPointValue < 0) {
				Debug.Log("Sorry! You don't have enouth coin!");
				NotEnoughCoinMethod();
				isUpdating=false;
				return ;
			}
			if (myPet_03.CurrentLevel == 1) {
				describleLabel_04.text = "奖励时间增加";
				addPercentLabel_04.gameObject.SetActive(true);
			}
			GlobalDataManager.hehe=true;
			GlobalDataManager.CurrentUser.CurrentUserCoin-=costPointValue;
			myPet_03.CurrentLevel=myPet_03.CurrentLevel+1;
			myPet_03.CurrentLevelCoin=costPointValue;
			getAchievement(myPet_03.CurrentLevel);
			// Time bonus is 0.3 plus 0.5 per level above 1. For example, level 3 gives 1.3, shown
			// as 1.3s.
			float addPoint =0.3f;
			for(int index=1;index<myPet_03.CurrentLevel;index++){
				addPoint+=0.5f;
			}
			myPet_03.SuperSceneTimeAdd=addPoint;

			
			levelLabel_04.text=myPet_03.CurrentLevel.ToString()+"级";
			addPercentLabel_04.text = Math.Round(myPet_03.SuperSceneTimeAdd,2).ToString()+"s";

			ResetButton(button_04.gameObject,true,GetNextLevelCoin(myPet_03));
		}

		// Requires an AudioManager component on the main camera.
		Camera.main.transform.GetComponent<AudioManager> ().MusicName=AudioManager.eMusicName.Update;

		totalCoinLabel.text=GlobalDataManager.CurrentUser.CurrentUserCoin.ToString();

		isUpdating = false;

		Debug.Log("宠物信息："+p.Name+"  攻击加成:"+p.AttackAdd+" 抓取速度加成:"+p.CatchSpeedAdd+" 超级场景时间加成:"+p.SuperSceneTimeAdd);
	}
	private void getAchievement(int level)
	{
		// Only levels 5, 15, 30 and 40 award an achievement. They map to indices 2 to 5 of the
		// type-4 achievement arrays; any other level adds nothing.
		bool isget=false;
		int index=0;
		switch (level) {
		case 5:
			index=2;
			isget=true;
			break;
		case 15:
			index=3;
			isget=true;
			break;
		case 30:
			index=4;
			isget=true;
			break;
		case 40:
			index=5;
			isget=true;
			break;
					}
		if (isget) {
			// The entry is created as claimable and not yet claimed, then handed to
			// GlobalFunctionManager to store.
			AchievementData ad = new AchievementData();
			ad.Id= index;
			ad.awardCount = GlobalDataManager.AchievementData4_awardCount[index];
			ad.canGet = true;
			ad.Describe = GlobalDataManager.AchievementData4_Describe[index];
			ad.isGet = false;
			ad.Name = GlobalDataManager.AchievementData4_Name[index];
			ad.requrtCount = GlobalDataManager.AchievementData4_requrtCount[index];
			ad.Type = 4;
			GlobalFunctionManager.AddAchievementDataToLocalString(ad);
				}
	}

	private void SaveInfo () {
		// Rebuilds the user's pet list from the three cached pets in the order fish, seal, parrot,
		// so any other entries in the list are dropped, then saves the user.
		GlobalDataManager.CurrentUser.Pets.Clear ();
		GlobalDataManager.CurrentUser.Pets.Add (myPet_01);
		GlobalDataManager.CurrentUser.Pets.Add (myPet_02);
		GlobalDataManager.CurrentUser.Pets.Add (myPet_03);
		GlobalFunctionManager.SaveUserInfo (GlobalDataManager.CurrentUser);
	}

	//显示控制
	private void InterfaceShowControl () {

		// The activeSelf checks make repeated sets of the same value do nothing.
		if (isShow && !petSelectionInterface.activeSelf) {

			uiManager.InterfaceSlideIn(petSelectionInterface, null, true, null);

		} else if (!isShow && petSelectionInterface.activeSelf) {

			// Hiding the panel saves the pets before the slide-out starts.
			SaveInfo ();
			
			// Passes the SlideOutReady name and this object to the slide-out call.
			uiManager.InterfaceSlideOut(petSelectionInterface, "SlideOutReady", false, gameObject);
		}
	}

	void SlideOutReady() {
		
		// Deactivates the panel and moves it back to the world origin.
		petSelectionInterface.SetActive(false);
		petSelectionInterface.transform.position = new Vector3(0, 0, 0);
	}

	//抽奖
	private void AwardButtonOnClick (GameObject button) {

		// A draw costs 2000, and an exact balance is enough. It always shows the no-win tip, then
		// starts the 0.5 s hard shake.
		if (GlobalDataManager.CurrentUser.CurrentUserCoin - 2000 < 0) {
			NotEnoughCoinMethod();
		} else {
			GlobalDataManager.hehe=true;
			GlobalDataManager.CurrentUser.CurrentUserCoin-=2000;
			totalCoinLabel.text=GlobalDataManager.CurrentUser.CurrentUserCoin.ToString();
			GlobalFunctionManager.ShowTips ("没有抽中任何宠物，下次好运哦！",0.8f,transform.parent);
			isHardShake = true;
			StartCoroutine (WaitForSecond ());

		}


	}

	//等待0.5秒之后重置数据
	private IEnumerator WaitForSecond() {
		// Waits 0.5 s of scaled time, then restores the idle state: the shake flag is cleared, the
		// idle countdown restarts at 3 s, and the egg is set level again.
		yield return new WaitForSeconds(0.5f);
		isHardShake = false;
		timeSpanForEggShake = 3;

		
		iTween.StopByName (egg, "HardShake");
		egg.transform.localEulerAngles = Vector3.zero;

	}


	/// <summary>
	/// Hides this panel and shows the coin purchase panel.
	/// </summary>
	private void BuyCoinButtonOnClick (GameObject button) {

		if (button == null) {
			return;
		}

		petSelectionInterface.SetActive (false);

		// Looks up an existing "BuyCoinInterface(Clone)" two levels above this panel before
		// loading the prefab, so only one instance is made. The result is cached in
		// buyCoinInterface.
		if (buyCoinInterface == null) {
			Transform tempTransform=petSelectionInterface.transform.parent.parent.FindChild("BuyCoinInterface(Clone)");
			if(tempTransform== null){
				UnityEngine.Object buyCoinInterfaceObj = Resources.Load("Prefabs/UI/BuyCoinInterface");
				
				buyCoinInterface = (GameObject)Instantiate(buyCoinInterfaceObj);
				buyCoinInterfaceObj=null;
				
				buyCoinInterface.layer=LayerMask.NameToLayer("2dUI");
				// Parents the new panel under the UI camera's UIPanel child and resets its local
				// scale and position to fit it in the UI.
				buyCoinInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
				buyCoinInterface.transform.localScale = new Vector3(1, 1, 1);
				buyCoinInterface.transform.localPosition = new Vector3(0, 0, 0);
			}else{
				buyCoinInterface=tempTransform.gameObject;
			}
		}

		BuyCoinInterfaceControl buyCoinInterfaceControl = buyCoinInterface.GetComponent<BuyCoinInterfaceControl> ();

		buyCoinInterfaceControl.ISShow = true;
	}


	private void CloseButtonOnClick (GameObject button) {
		if (button == null) {
			return;
		}

		ISShow = false;
	}

	//金币不足
	private void NotEnoughCoinMethod () {
		// Opens the coin purchase panel and shows the not-enough-coins tip. This hides the pet
		// panel through BuyCoinButtonOnClick.
		BuyCoinButtonOnClick (buyCoinButton.gameObject);
		GlobalFunctionManager.ShowTips ("金币不足 请购买",1,transform.parent);
	}

	private Hashtable EggShakeHashtable () {
		// Idle shake: a single 1 s punch of 10° about Z that ignores time scale.
		Hashtable hashPar = new Hashtable();
		hashPar.Add("name", "EggShake");
		hashPar.Add("easeType", iTween.EaseType.punch);
		hashPar.Add("loopType", iTween.LoopType.none);
		hashPar.Add("amount", new Vector3 (0, 0, 10));
		hashPar.Add("time", 1f);
		hashPar.Add("ignoretimescale", true);
		return hashPar;
	}

	private Hashtable HardShakeHashtable () {
		Hashtable hashPar = new Hashtable();
		// The name lets WaitForSecond stop this looping 13°, 1.2 s shake with iTween.StopByName.
		hashPar.Add("name", "HardShake");
		hashPar.Add("easeType", iTween.EaseType.easeOutExpo);
		hashPar.Add("loopType", iTween.LoopType.loop);
		hashPar.Add("time", 1.2f);
		hashPar.Add("amount", new Vector3 (0, 0, 13));
		hashPar.Add("ignoretimescale", true);
		return hashPar;
	}
}
