/*
 * Runs a two-panel upgrade screen. The hero panel buys blood, attack and crit levels with coins,
 * and the player panel lets you buy, send out or level one of four players, selected by
 * playerIndex 1 to 4. Awake finds every widget by child path, wires the click handlers and fills
 * the labels from GlobalDataManager.CurrentUser. Setting ISShow slides the interface in or out,
 * and while it is shown Update spins the current model, cycles the lights and alternates the
 * model's animations. The playerIndex, isShowHeroPanel and currentSelectedPlayer fields decide
 * what each refresh, purchase and upgrade works on. Unowned players are requested from the Android
 * side, and BuyPlayerSuccess later marks them owned.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 用于升级页面的控制.
/// </summary>
public class UpdatePlayerControl : MonoBehaviour
{
		//升级页面对象.(整个升级页面.包括了背景等)
		private GameObject updateInterface;
		//当前角色对象.(判断角色属性的时候用到)
		private GameObject currentPlayer;
		//升级面板切换开关.(英雄升级面板 or 角色升级页面)
		private UIToggle heroToggle;
		private UIToggle playerToggle;
		//英雄升级面板对象
		private GameObject heroInfo;
		//角色升级面板对象
		private GameObject playerInfo;
		//英雄升级页面标示.
		private bool isShowHeroPanel;
		//用于切换角色时切换角色名称用的(角色升级面板上的)
		private UILabel nameLabel;
		//选中的角色
		private Player currentSelectedPlayer;
		//升级特效对象.
		public GameObject updateEffect;
		//游戏中的所有角色对象.
		private GameObject modelsObj;
		//切换升级角色索引.
		private int playerIndex = 1;
		
		//后一页角色切换按钮
		private UIImageButton nextPageButton;
		//前一页角色切换按钮
		private UIImageButton previousPageButton;
		//购买金币按钮
		private UIImageButton buyCoinButton;
		//关闭按钮
		private UIImageButton closeButton;
		//购买角色按钮.(自己的按钮,网游的时候使用)
		private UIImageButton buyPlayerButton;
		//升级角色按钮
		private UIImageButton updatePlayerButton;
		//升级血量按钮
		private UIImageButton updateBloodButton;
		//升级攻击力按钮
		private UIImageButton updateAttackButton;
		//升级暴击按钮
		private UIImageButton updateCritButton;
		
		//升级页面左下角信息框.
		private GameObject sprite_01;
		/// <summary>
		/// Together with sprite_01, these are the Sprite_01, Sprite_02 and Sprite_03 rows under
		/// HeroInfo, which hold the blood, attack and crit upgrade buttons. RefreshHeroInfo tells
		/// the blood row apart from the other two by comparing names.
		/// </summary>
		private GameObject sprite_02;
		private GameObject sprite_03;
		
		//当前等级
		private UILabel levelLabel_1;
		//抓取速度
		private UILabel catchSpeedLabel_1;
		//增加的英雄血量
		private UILabel addHeroBloodLabel_1;
		//增加的英雄暴击
		private UILabel addHeroCritLabel_1;
		//增加的英雄攻击
		private UILabel addHeroAttackLabel_1;
		//下一等级
		private UILabel levelLabel_2;
		//抓取速度
		private UILabel catchSpeedLabel_2;
		//增加的英雄血量
		private UILabel addHeroBloodLabel_2;
		//增加的英雄暴击
		private UILabel addHeroCritLabel_2;
		//增加的英雄攻击
		private UILabel addHeroAttackLabel_2;
		//拥有的金币
		private UILabel totalCoin;
		/// <summary>
		/// Parent LightSprite object. InitData copies its direct children into
		/// colorfulLightContainer, and ColorfulLightControl then finds them by the names Sprite_n
		/// and DarkSprite_n.
		/// </summary>
		GameObject colorfulLightFather;
		/// <summary>
		/// Floating value labels made by InitValueLabel. DestroyTheValueLabel destroys and clears
		/// them whenever the panel is switched or reopened.
		/// </summary>
		private List<GameObject> labelCollection = new List<GameObject>();
		private List<GameObject> colorfulLightContainer = new List<GameObject>();
		/// <summary>
		/// Animation of the last model whose stand clip was started. ShowTargetModels sets it only
		/// for the hero or an owned player, so when an unowned player is shown it still points at
		/// the model animated before.
		/// </summary>
		Animation ani;
		private AllUIManager uiManager;
		//是否由新手指引打开.
		public bool IsNewTrainer {
				// The assigned value is never read. Any assignment, true or false, forces the hero
				// panel, shows hero model 1 and hides both page buttons. It does not call
				// InterfaceShowControl, so it does not open the interface.
				set {
						heroToggle.value = true;
						playerToggle.value = false;
						heroInfo.SetActive (true);
						playerInfo.SetActive (false);
						updateEffect.SetActive (false);
						isShowHeroPanel = true;
						// isShowHeroPanel is set on the line before, so this refresh fills the
						// three hero rows rather than the player labels.
						PanelDataRefresh ();
						ShowTargetModels ("hero", 1);
						nextPageButton.gameObject.SetActive (false);
						previousPageButton.gameObject.SetActive (false);
						DestroyTheValueLabel ();
				}
		}
		//当前选择的角色的索引
		private int PlayerIndex {
				// Index of the player shown on the player panel. SwitchPlayer keeps it within 1 to
				// 4.
				get {
						return playerIndex;
				}
				set {
						playerIndex = value;
						// The refresh has to run before ShowTargetModels. It reassigns
						// currentSelectedPlayer for the new index, and ShowTargetModels reads that
						// player's HadBuy to decide whether to start the stand animation.
						PanelDataRefresh ();
						if (isShowHeroPanel) {
								// The hero panel always shows hero model 1, whatever the player
								// index is.
								ShowTargetModels ("hero", 1);
						} else {
								ShowTargetModels ("player", playerIndex);
						}
				}
		}

		private bool isShow;

		/// <summary>
		/// The setter first slides the interface in or out through InterfaceShowControl. When the
		/// value is true it then resets the screen to the player panel at index 1, with the
		/// previous button disabled and the next button enabled.
		/// </summary>
		public bool ISShow {
				get {
						return isShow;
				}
				set {
						isShow = value;
						InterfaceShowControl ();
						if (isShow) {
								heroToggle.value = false;
								playerToggle.value = true;
								heroInfo.SetActive (false);
								playerInfo.SetActive (true);
								updateEffect.SetActive (false);
								isShowHeroPanel = false;
								// isShowHeroPanel is already false here, so this assignment
								// through the property refreshes the player labels and shows
								// player model 1.
								PlayerIndex = 1;
								// This is the same name SwitchPlayer writes for index 1, so the
								// label matches the model.
								nameLabel.text = "小飞虾";
								nextPageButton.gameObject.SetActive (true);
								previousPageButton.gameObject.SetActive (true);
								nextPageButton.isEnabled = true;
								previousPageButton.isEnabled = false;
								DestroyTheValueLabel ();
						}
				}
		}
		// Use this for initialization
		void Start ()
		{

		}
		
		/// <summary>
		/// InitData already finishes by setting PlayerIndex, which refreshes the labels. So the
		/// panel data is refreshed twice during Awake.
		/// </summary>
		void Awake ()
		{
				InitData ();
				PanelDataRefresh ();
		}

		/// <summary>
		/// The per-frame work runs only while the interface is marked shown: drag or auto rotation,
		/// the light cycle and the stand and idle alternation.
		/// </summary>
		void Update ()
		{
				if (isShow) {
						MouseDragRotate (currentPlayer);
						ColorfulLightControl (0.1f);
						ONInputStateControl ();
				}
		}

		/// <summary>
		/// Every widget is resolved by a fixed child path. If a path is missing from the hierarchy,
		/// FindChild returns null and the following .gameObject or GetComponent call throws.
		/// </summary>
		void InitData ()
		{
				updateInterface = base.transform.FindChild ("UpdateInterface").gameObject;
				// The interface starts inactive, so InterfaceShowControl's activeSelf check slides
				// it in the first time ISShow is set to true.
				updateInterface.SetActive (false);
				heroToggle = updateInterface.transform.FindChild ("HeroToggle").GetComponent<UIToggle> ();
				playerToggle = updateInterface.transform.FindChild ("PlayerToggle").GetComponent<UIToggle> ();
		
				heroInfo = updateInterface.transform.FindChild ("HeroInfo").gameObject;
				playerInfo = updateInterface.transform.FindChild ("PlayerInfo").gameObject;
				buyPlayerButton = playerInfo.transform.FindChild ("BuyButton").GetComponent<UIImageButton> ();
				modelsObj = updateInterface.transform.FindChild ("Models").gameObject;
				updatePlayerButton = playerInfo.transform.FindChild ("UpdateButton").GetComponent<UIImageButton> ();
				nameLabel = playerInfo.transform.FindChild ("NameLabel").GetComponent<UILabel> ();
				nextPageButton = updateInterface.transform.FindChild ("NextButton").GetComponent<UIImageButton> ();
				previousPageButton = updateInterface.transform.FindChild ("PreviousButton").GetComponent<UIImageButton> ();
				buyCoinButton = updateInterface.transform.FindChild ("TotalCoinSprite/Image Button").GetComponent<UIImageButton> ();
				closeButton = updateInterface.transform.FindChild ("CloseButton").GetComponent<UIImageButton> ();
				totalCoin = updateInterface.transform.FindChild ("TotalCoinSprite/Label").GetComponent<UILabel> ();
				updateBloodButton = heroInfo.transform.FindChild ("Sprite_01/UpdateBloodButton").GetComponent<UIImageButton> ();
				updateAttackButton = heroInfo.transform.FindChild ("Sprite_02/UpdateAttackButton").GetComponent<UIImageButton> ();
				updateCritButton = heroInfo.transform.FindChild ("Sprite_03/UpdateCritButton").GetComponent<UIImageButton> ();
				colorfulLightFather = base.transform.FindChild ("UpdateInterface/LightSprite").gameObject;

				sprite_01 = heroInfo.transform.FindChild ("Sprite_01").gameObject;
				sprite_02 = heroInfo.transform.FindChild ("Sprite_02").gameObject;
				sprite_03 = heroInfo.transform.FindChild ("Sprite_03").gameObject;
		
				levelLabel_1 = playerInfo.transform.FindChild ("CurrentLevelAttributeLabels/LevelLabel").GetComponent<UILabel> ();
				catchSpeedLabel_1 = playerInfo.transform.FindChild ("CurrentLevelAttributeLabels/SpeedLabel").GetComponent<UILabel> ();
				addHeroBloodLabel_1 = playerInfo.transform.FindChild ("CurrentLevelAttributeLabels/AddHeroBloodLabel").GetComponent<UILabel> ();
				addHeroAttackLabel_1 = playerInfo.transform.FindChild ("CurrentLevelAttributeLabels/AddHeroAttackLabel").GetComponent<UILabel> ();
				addHeroCritLabel_1 = playerInfo.transform.FindChild ("CurrentLevelAttributeLabels/AddHeroCritLabel").GetComponent<UILabel> ();
		
				levelLabel_2 = playerInfo.transform.FindChild ("NextLevelAttributeLabels/LevelLabel").GetComponent<UILabel> ();
				catchSpeedLabel_2 = playerInfo.transform.FindChild ("NextLevelAttributeLabels/SpeedLabel").GetComponent<UILabel> ();
				addHeroBloodLabel_2 = playerInfo.transform.FindChild ("NextLevelAttributeLabels/AddHeroBloodLabel").GetComponent<UILabel> ();
				addHeroAttackLabel_2 = playerInfo.transform.FindChild ("NextLevelAttributeLabels/AddHeroAttackLabel").GetComponent<UILabel> ();
				addHeroCritLabel_2 = playerInfo.transform.FindChild ("NextLevelAttributeLabels/AddHeroCritLabel").GetComponent<UILabel> ();
		
				// This replaces whatever was assigned to the public updateEffect field with the
				// UpdateEffect child.
				updateEffect = updateInterface.transform.FindChild ("UpdateEffect").gameObject;
		
				//初始化升级页面的设置
				heroToggle.value = false;
				playerToggle.value = true;
				heroInfo.SetActive (false);
				playerInfo.SetActive (true);
		
				// Only direct children of LightSprite are collected. ColorfulLightControl searches
				// this list by name.
				for (int i = 0; i < colorfulLightFather.transform.childCount; i++) {
						colorfulLightContainer.Add (colorfulLightFather.transform.GetChild (i).gameObject);
				}
				uiManager = AllUIManager.getInstance ();
				// The two page buttons share SwitchPlayer, the two toggles share PanelSwitch and
				// the three hero buttons share UpdateHero. Each handler tells its senders apart by
				// comparing GameObject names.
				UIEventListener.Get (nextPageButton.gameObject).onClick = SwitchPlayer;
				UIEventListener.Get (previousPageButton.gameObject).onClick = SwitchPlayer;
				UIEventListener.Get (buyCoinButton.gameObject).onClick = BuyCoinButtonOnClick;
				UIEventListener.Get (closeButton.gameObject).onClick = CloseButtonOnClick;
				UIEventListener.Get (heroToggle.gameObject).onClick = PanelSwitch;
				UIEventListener.Get (playerToggle.gameObject).onClick = PanelSwitch;
				UIEventListener.Get (buyPlayerButton.gameObject).onClick = BuyCurrentPlayer;
				UIEventListener.Get (updatePlayerButton.gameObject).onClick = UpdatePlayer;
				UIEventListener.Get (updateBloodButton.gameObject).onClick = UpdateHero;
				UIEventListener.Get (updateAttackButton.gameObject).onClick = UpdateHero;
				UIEventListener.Get (updateCritButton.gameObject).onClick = UpdateHero;
				// Players are matched by substring: the first player whose Name contains the index
				// digit is taken, so index 2 picks the first name containing the character 2.
				// List.Find returns null when nothing matches, and later reads of HadBuy would
				// then throw.
				currentSelectedPlayer = GlobalDataManager.CurrentUser.Players.Find (p => p.Name.Contains (playerIndex.ToString ()));
				
				// Going through the property, not the field, makes the labels and the model
				// display match index 1 right after setup.
				PlayerIndex = 1;
		}
		
		/// <summary>
		/// Clears the floating labels, then acts only for the toggle whose value is true when the
		/// click arrives. If neither branch matches, the labels and coin total are still refreshed
		/// for the current isShowHeroPanel.
		/// </summary>
		private void PanelSwitch (GameObject obj)
		{
				DestroyTheValueLabel ();
				UIToggle toggle = obj.GetComponent<UIToggle> ();
				if (toggle.name == heroToggle.name && toggle.value) {
						heroInfo.SetActive (true);
						playerInfo.SetActive (false);
						// ShowTargetModels does not read isShowHeroPanel, so it is fine to call it
						// before the flag is set.
						ShowTargetModels ("hero", 1);
						isShowHeroPanel = true;
						previousPageButton.gameObject.SetActive (false);
						nextPageButton.gameObject.SetActive (false);
				} else if (toggle.name == playerToggle.name && toggle.value) {
						heroInfo.SetActive (false);
						playerInfo.SetActive (true);
						ShowTargetModels ("player", playerIndex);
						isShowHeroPanel = false;
						previousPageButton.gameObject.SetActive (true);
						nextPageButton.gameObject.SetActive (true);
				}
				// This runs after isShowHeroPanel is updated, so the panel that just became
				// visible is the one filled.
				PanelDataRefresh ();
		}

		/// <summary>
		/// 显示角色动画.
		/// </summary>
		/// <param name='modelName'>
		/// 模型名称
		/// </param>
		/// <param name='index'>
		/// 角色索引.
		/// </param>
		private void ShowTargetModels (string modelName, int index)
		{
				//根据目标名称,加载对应的角色
				//一个角色对应	升级进度
				for (int i = 0; i < modelsObj.transform.childCount; i++) {
						// Each child of Models is checked. A child is activated only if its name
						// contains both modelName and the index digit, and every other child is
						// deactivated. If several names match, the last one processed becomes
						// currentPlayer.
						GameObject temp = modelsObj.transform.GetChild (i).gameObject;
						if (temp.name.Contains (modelName) && temp.name.Contains (index.ToString ())) {
								//为角色设置正确的方向
								temp.SetActive (true);
								// The facing is reset to yaw 148 every time a model is shown,
								// which discards any rotation left from dragging or auto-spin.
								temp.transform.localEulerAngles = new Vector3 (0, 148, 0);
								currentPlayer = temp;
								// currentSelectedPlayer must be non-null here. An unowned player's
								// model is shown without its stand animation being started.
								if (currentSelectedPlayer.HadBuy || modelName.Contains ("hero")) {
										ani = temp.GetComponent<Animation> ();
										ani.CrossFade ("stand");
										ani ["stand"].wrapMode = WrapMode.Loop;
										// The stand clip loops at a quarter of normal speed.
										// ONInputStateControl later swaps it with idle.
										ani ["stand"].speed = 0.25f;
								}
						} else {
								temp.SetActive (false);
						}
				}
		}
		/// <summary>
		/// 刷新界面上的数据内容.
		/// </summary>
		private void PanelDataRefresh ()
		{
				//玩家总金币
				totalCoin.text = GlobalDataManager.CurrentUser.CurrentUserCoin.ToString ();
				// Each hero row gets its next-level cost, its current value, the step per level
				// and its level. Blood uses base 500 and divisor 16, attack 400 and 15, crit 500
				// and 16. For example, blood at level 3 costs 500, then 531.25, then 564.45, shown
				// as 564.
				if (isShowHeroPanel) {
						RefreshHeroInfo (sprite_01, GetNextLevelCostForHero (500, GlobalDataManager.CurrentUser.CurrentHero.BloodLevel, 16), GlobalDataManager.CurrentUser.CurrentHero.HP, 30f, GlobalDataManager.CurrentUser.CurrentHero.BloodLevel);
						RefreshHeroInfo (sprite_02, GetNextLevelCostForHero (400, GlobalDataManager.CurrentUser.CurrentHero.AttackLevel, 15), (float)GlobalDataManager.CurrentUser.CurrentHero.Attack, 0.01f, GlobalDataManager.CurrentUser.CurrentHero.AttackLevel);
						RefreshHeroInfo (sprite_03, GetNextLevelCostForHero (500, GlobalDataManager.CurrentUser.CurrentHero.CritLevel, 16), (float)GlobalDataManager.CurrentUser.CurrentHero.CritRate, 0.01f, GlobalDataManager.CurrentUser.CurrentHero.CritLevel);
				} else {
						// The player is looked up again by playerIndex, so the labels always
						// follow the current index, whatever object was cached before.
						currentSelectedPlayer = GlobalDataManager.CurrentUser.Players.Find (p => p.Name.Contains (playerIndex.ToString ()));
			
						// At max level the upgrade button shows the max state. ResetButton also
						// treats a cost of 0 as max, so a GetNextLevelCoin result of 0 gives the
						// same display.
						if (currentSelectedPlayer.CurrentLevel >= currentSelectedPlayer.MaxLevel) {
								//最大等级
								ResetButton (0);
						} else {
								//根据下一等级的花费数目来设置图层
								ResetButton (GetNextLevelCoin (currentSelectedPlayer));
						}
			
						// For an unowned player, the current-level labels get placeholder text and
						// zero bonuses. The buy button shows PlayerCost and stays enabled.
						if (!currentSelectedPlayer.HadBuy) {
								//当前等级的属性值
								levelLabel_1.text = "未开启";
								catchSpeedLabel_1.text = "未开启";
								//只有英雄属性的提升
								addHeroBloodLabel_1.text = "0%";
								addHeroAttackLabel_1.text = "0%";
								addHeroCritLabel_1.text = "0%";
				
                            
								//下一级的属性预览
								levelLabel_2.text = "未开启";
								catchSpeedLabel_2.text = "可加成";
				
								// The preview marks a bonus as available by index. Index 2 and up
								// adds hero blood, 3 and up adds attack, and 4 adds crit, the same
								// split UpdatePlayer uses when it applies bonuses.
								if (playerIndex > 1) {
										addHeroBloodLabel_2.text = "可加成";
								} else {
										addHeroBloodLabel_2.text = "↑0";
								}
				
								if (playerIndex > 2) {
										addHeroAttackLabel_2.text = "可加成";
								} else {
										addHeroAttackLabel_2.text = "↑0";
								}
								if (playerIndex > 3) {
										addHeroCritLabel_2.text = "可加成";
								} else {

										addHeroCritLabel_2.text = "↑0";
								}

								buyPlayerButton.GetComponentInChildren<UILabel>().text = "￥" + currentSelectedPlayer.PlayerCost;
								buyPlayerButton.isEnabled = true;
						} else {
								//只有在拥有英雄的基础上.性能点的强度才会变大.
								//逻辑判断建议先从最高等级来判断.
								if (currentSelectedPlayer.Name == GlobalDataManager.CurrentUser.CurrentPlayer.Name) {
										buyPlayerButton.transform.FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "出战中";
										buyPlayerButton.isEnabled = false;
								} else {
										buyPlayerButton.transform.FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "出战";
										buyPlayerButton.isEnabled = true;
								}
								//当前等级的属性值
								levelLabel_1.text = currentSelectedPlayer.CurrentLevel.ToString ();
								// CatchSpeed is stored as a fraction, so 0.05 displays as 5%.
								catchSpeedLabel_1.text = Convert.ToInt32 (currentSelectedPlayer.CatchSpeed * 100) + "%";
				
								if (playerIndex == 1) {
										addHeroBloodLabel_1.text = "0";
										addHeroAttackLabel_1.text = "0";
										addHeroCritLabel_1.text = "0";
					
					
										addHeroBloodLabel_2.text = "↑0";
										addHeroAttackLabel_2.text = "↑0%";
										addHeroCritLabel_2.text = "↑0%";
								} else if (playerIndex == 2) {
										// The blood bonus is HP × level / 50. With HP 300 at level
										// 5 the current label shows 30, and the preview for level
										// 6 on the next label shows ↑36.
										addHeroBloodLabel_1.text = Convert.ToInt32 (GlobalDataManager.CurrentUser.CurrentHero.HP * currentSelectedPlayer.CurrentLevel / 50f).ToString ();
										addHeroAttackLabel_1.text = "0";
										addHeroCritLabel_1.text = "0";
					
										addHeroBloodLabel_2.text = "↑" + Convert.ToInt32 (GlobalDataManager.CurrentUser.CurrentHero.HP * ((currentSelectedPlayer.CurrentLevel + 1) / 50f));
										addHeroAttackLabel_2.text = "↑0%";
										addHeroCritLabel_2.text = "↑0%";
								} else if (playerIndex == 3) {
										addHeroBloodLabel_1.text = Convert.ToInt32 (GlobalDataManager.CurrentUser.CurrentHero.HP * currentSelectedPlayer.CurrentLevel / 50f).ToString ();
										// The attack bonus is Attack × level / 50 as a percentage
										// with two decimals. Attack 0.10 at level 5 shows 1.00%,
										// and the next-level preview for level 6 shows ↑1.2%.
										addHeroAttackLabel_1.text = (GlobalDataManager.CurrentUser.CurrentHero.Attack * currentSelectedPlayer.CurrentLevel / 50 * 100).ToString ("0.00") + "%";
										addHeroCritLabel_1.text = "0";
					
										addHeroBloodLabel_2.text = "↑" + Convert.ToInt32 (GlobalDataManager.CurrentUser.CurrentHero.HP * ((currentSelectedPlayer.CurrentLevel + 1) / 50d));
										addHeroAttackLabel_2.text = "↑" + Math.Round (GlobalDataManager.CurrentUser.CurrentHero.Attack * ((currentSelectedPlayer.CurrentLevel + 1) / 50d) * 100, 2) + "%";
										addHeroCritLabel_2.text = "↑0%";
								} else if (playerIndex == 4) {
										addHeroBloodLabel_1.text = Convert.ToInt32 (GlobalDataManager.CurrentUser.CurrentHero.HP * currentSelectedPlayer.CurrentLevel / 50f).ToString ();
										addHeroAttackLabel_1.text = (GlobalDataManager.CurrentUser.CurrentHero.Attack * currentSelectedPlayer.CurrentLevel / 50 * 100).ToString ("0.00") + "%";
										// Crit follows the same formula as attack, applied to
										// CritRate.
										addHeroCritLabel_1.text = (GlobalDataManager.CurrentUser.CurrentHero.CritRate * currentSelectedPlayer.CurrentLevel / 50 * 100).ToString ("0.00") + "%";
					
										addHeroBloodLabel_2.text = "↑" + Convert.ToInt32 (GlobalDataManager.CurrentUser.CurrentHero.HP * ((currentSelectedPlayer.CurrentLevel + 1) / 50f));
										addHeroAttackLabel_2.text = "↑" + Math.Round (GlobalDataManager.CurrentUser.CurrentHero.Attack * ((currentSelectedPlayer.CurrentLevel + 1) / 50f) * 100, 2) + "%";
										addHeroCritLabel_2.text = "↑" + Math.Round (GlobalDataManager.CurrentUser.CurrentHero.CritRate * ((currentSelectedPlayer.CurrentLevel + 1) / 50f) * 100, 2) + "%";
								}
                   
								// At max level every next-level label is overwritten with Max,
								// including the bonus previews written just above.
								if (currentSelectedPlayer.CurrentLevel >= currentSelectedPlayer.MaxLevel) {
										//下一级的属性预览
										levelLabel_2.text = "Max";
										catchSpeedLabel_2.text = "Max";
										addHeroBloodLabel_2.text = "Max";
										addHeroAttackLabel_2.text = "Max";
										addHeroCritLabel_2.text = "Max";
					
								} else {
										//下一级的属性预览
										levelLabel_2.text = (currentSelectedPlayer.CurrentLevel + 1).ToString ();
										// 0.01 × level × 100 equals the current level, so at level
										// 5 this reads ↑5%.
										catchSpeedLabel_2.text = "↑" + Convert.ToInt32 ((0.01 * currentSelectedPlayer.CurrentLevel) * 100) + "%";
										//英雄属性固定为0的玩家我不再列出来.
								}
						}
			
				}
		
		}
		/// <summary>
		/// 从玩家等级以及购买第二只鱼的价格来判断.
		/// </summary>
		/// <returns>The next level coin.</returns>
		/// <param name="player">Player.</param>
		private int GetNextLevelCoin (Player player)
		{
				// At level 1 the cost is the stored CurrentLevelCoin. After that it is 10% more,
				// rounded by Convert.ToInt32 to the nearest whole number with ties going to even.
				// UpdatePlayer stores each paid cost back into CurrentLevelCoin, so costs
				// compound: 500, 550, 605, then 665.5 rounds to 666.
				if (player.CurrentLevel == 1) {
						return player.CurrentLevelCoin;
				}

				float cost = player.CurrentLevelCoin + player.CurrentLevelCoin / 10f;
				return Convert.ToInt32 (cost);
		}
		/// <param name="state">State.0出战 1出战中 -1：购买</param>
		private void ResetBuyButton (int state)
		{
				// Only 0, 1 and -1 change the button. Any other state leaves it as it was.
				if (state == 0) {
						buyPlayerButton.GetComponentInChildren<UILabel> ().text = "出战";
						buyPlayerButton.isEnabled = true;
				} else if (state == 1) {
						buyPlayerButton.GetComponentInChildren<UILabel> ().text = "出战中";
						buyPlayerButton.isEnabled = false;
				} else if (state == -1) {
						// The buy state writes a fixed price string here, while PanelDataRefresh
						// builds the label from the player's PlayerCost.
						buyPlayerButton.GetComponentInChildren<UILabel> ().text = "￥16";
						buyPlayerButton.isEnabled = true;
				}
		}

		/// <summary>
		/// 刷新角色信息界面上的数据.3 
		/// </summary>
		/// <param name="currentLevel">CurrentLevel.</param>
		private void RefreshHeroInfo (GameObject obj, int cost, float current, float nextAdd, int currentLevel)
		{
				// The four labels are looked up by child name on every call.
				UILabel costLabel = obj.transform.FindChild ("CostLabel").GetComponent<UILabel> ();
				UILabel nextLevelLabel = obj.transform.FindChild ("NextLevelLabel").GetComponent<UILabel> ();
				UILabel currentLabel = obj.transform.FindChild ("CurrentLabel").GetComponent<UILabel> ();
				UILabel levelLabel = obj.transform.FindChild ("LevelLabel").GetComponent<UILabel> ();
				// The blood row shows raw values. The attack and crit rows multiply by 100 and
				// show percentages.
				if (obj.name == sprite_01.name) {
						// The cap of 50 matches the level guard in UpdateHero, so at 50 the row
						// shows Max instead of a cost.
						if (currentLevel >= 50) {
								nextLevelLabel.text = "Max";
								costLabel.text = "Max";
						} else {
								costLabel.text = cost.ToString ();
								nextLevelLabel.text = "+" + nextAdd.ToString ();
						}
			
						currentLabel.text = current.ToString ();
						levelLabel.text = "LV." + currentLevel.ToString ();
				} else {
						if (currentLevel >= 50) {
								nextLevelLabel.text = "Max";
								costLabel.text = "Max";
						} else {
								costLabel.text = cost.ToString ();
								nextLevelLabel.text = "+" + (nextAdd * 100).ToString () + "%";
						}
						// The current value is rounded to a whole percent, so 0.25 shows as 25%.
						currentLabel.text = Convert.ToInt32 (current * 100).ToString () + "%";
						levelLabel.text = "LV." + currentLevel.ToString ();
				}
		}

		/// <summary>
		/// 购买角色.
		/// </summary>
		/// <param name='button'>
		/// Button.
		/// </param>
		private void BuyCurrentPlayer (GameObject button)
		{
				// The same substring lookup by index as in PanelDataRefresh.
				Player buyPlayer = GlobalDataManager.CurrentUser.Players.Find (p => p.Name.Contains (playerIndex.ToString ()));
				// Player 1 needs no purchase. Clicking makes it the active player right away.
				if (playerIndex == 1) {
						//第一只鱼默认出战
						GlobalDataManager.CurrentUser.CurrentPlayer = buyPlayer;
						ResetBuyButton (1);
				} else {
						// For players 2 to 4 that are not owned, a numeric request is sent through
						// the component on the AndroidSDKInterface object, and nothing changes
						// here. Ownership is set later by BuyPlayerSuccess.
						if (!buyPlayer.HadBuy) {
								ChinaMobileMM command = GameObject.Find ("AndroidSDKInterface").GetComponent<ChinaMobileMM> ();
								if (playerIndex == 2) {
										command.SendMessageToAndroid (12);
								} else if (playerIndex == 3) {
										command.SendMessageToAndroid (13);
								} else if (playerIndex == 4) {
										command.SendMessageToAndroid (14);
								}
						} else {
								// An owned player becomes the active player and its button
								// switches to the in-battle state.
								GlobalDataManager.CurrentUser.CurrentPlayer = buyPlayer;
								ResetBuyButton (1);
						}
				}

				// The user data is saved in every branch, including the one that only sent a
				// purchase request.
				SaveInfo ();
		}
		/// <summary>
		/// 由中间件调用的方法.解析购买角色是否成功专用方法.
		/// </summary>
		public void BuyPlayerSuccess ()
		{
				// The player is chosen by playerIndex at the moment the callback arrives, so
				// whichever index is shown then is the one marked owned.
				Player buyPlayer = GlobalDataManager.CurrentUser.Players.Find (p => p.Name.Contains (playerIndex.ToString ()));
				buyPlayer.HadBuy = true;
				ResetBuyButton (0);
				// The refresh rewrites the buy button from the player's state, after the label set
				// just above.
				PanelDataRefresh ();

				// ShowTargetModels skipped the stand animation while this player was unowned, so
				// it is started here on every model matching player and the index digit.
				for (int i = 0; i < modelsObj.transform.childCount; i++) {
						GameObject temp = modelsObj.transform.GetChild (i).gameObject;
						if (temp.name.Contains ("player") && temp.name.Contains (playerIndex.ToString ())) {
								ani = temp.GetComponent<Animation> ();
								ani.CrossFade ("stand");
								ani ["stand"].wrapMode = WrapMode.Loop;
								ani ["stand"].speed = 0.25f;
						}
				}
		}
		/// <summary>
		/// SDK中购买角色 只使用在了android购买角色上
		/// </summary>
		/// <param name='price'>
		/// Price.
		/// </param>
		private bool BuyPlayerSDK (int price)
		{
				// Always returns true and never reads price.
				return true;
		}

		/// <summary>
		/// Cached lazily on the first ResetButton call.
		/// </summary>
		private UILabel valueLabel;

		/// <summary>
		/// 设置升级按钮的显示图层 并返回当前等级下的属性和下一次的金币消耗.
		/// </summary>
		private void ResetButton (int coin)
		{
				if (valueLabel == null) {
						valueLabel = updatePlayerButton.gameObject.transform.FindChild ("ValueLabel").GetComponent<UILabel> ();
				}
				// A coin value of 0 means max level: the coin icons are hidden, the label is
				// centred and the button is disabled. A value of -1 shows a fixed cost with the
				// button disabled. Any other value shows that cost and enables the button.
				if (coin == 0) {
						updatePlayerButton.gameObject.transform.FindChild ("CoinSprite").gameObject.SetActive (false);
						updatePlayerButton.gameObject.transform.FindChild ("Sprite").gameObject.SetActive (false);
						valueLabel.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Center;
						valueLabel.text = "最大等级";
						updatePlayerButton.isEnabled = false;
				} else if (coin == -1) {
						updatePlayerButton.gameObject.transform.FindChild ("CoinSprite").gameObject.SetActive (true);
						updatePlayerButton.gameObject.transform.FindChild ("Sprite").gameObject.SetActive (true);
						valueLabel.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Right;
						updatePlayerButton.isEnabled = false;
						valueLabel.text = "500 升级";
				}else {
						updatePlayerButton.gameObject.transform.FindChild ("CoinSprite").gameObject.SetActive (true);
						updatePlayerButton.gameObject.transform.FindChild ("Sprite").gameObject.SetActive (true);
						valueLabel.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Right;
						updatePlayerButton.isEnabled = true;
						valueLabel.text = coin.ToString () + " 升级";
				}
		}
		/// <summary>
		/// 升级角色 提高角色性能.
		/// </summary>
		/// <param name='button'>
		/// Button.
		/// </param>
		private void UpdatePlayer (GameObject button)
		{
				//根据索引来判断当前需要升级的角色,这里的index与playerIndex是一致的.
				//根据currentLevel,currentLevelCoin来设置金币和升级按钮	
				if (!currentSelectedPlayer.HadBuy) {
						//如果鱼还没有被购买，跳出重置提示框，引导付款购买.
						ChinaMobileMM command = GameObject.Find ("AndroidSDKInterface").GetComponent<ChinaMobileMM> ();
						// An unowned player triggers the same purchase request as BuyCurrentPlayer
						// and is not upgraded. For index 1 no request is sent.
						if (playerIndex == 2) {
								command.SendMessageToAndroid (12);
						} else if (playerIndex == 3) {
								command.SendMessageToAndroid (13);
						} else if (playerIndex == 4) {
								command.SendMessageToAndroid (14);
						}
						return;
				}

				//达到最高等级时按钮为不可点击状态.
				if (currentSelectedPlayer.CurrentLevel >= currentSelectedPlayer.MaxLevel) {
						Debug.Log ("The player had reach the MaxLevel!");
						return;
				}
			

				Debug.Log ("selectPlayer.CurrentLevel" + currentSelectedPlayer.CurrentLevel + "selectPlayer.CurrentLevelCoin" + currentSelectedPlayer.CurrentLevelCoin);
				int cost = GetNextLevelCoin (currentSelectedPlayer);
				string updateString_01 = string.Empty;
				string updateString_02 = string.Empty;
				string updateString_03 = string.Empty;
				string updateString_04 = string.Empty;
				// If the coins would go negative, nothing changes and the coin shop opens instead.
				if (GlobalDataManager.CurrentUser.CurrentUserCoin - cost < 0) {
						Debug.Log ("Sorry! You don't have enouth coin!");
						NotEnoughCoinMethod ();
						return;
				}
		
				//显示，粒子特效
				GlobalDataManager.hehe = true;
				// The order matters. The coins are charged, the level goes up, and the paid cost
				// becomes the new CurrentLevelCoin base that GetNextLevelCoin adds 10% to next
				// time.
				GlobalDataManager.CurrentUser.CurrentUserCoin -= cost;
				currentSelectedPlayer.CurrentLevel++;
				currentSelectedPlayer.CurrentLevelCoin = cost;
				// The check uses the new level, so reaching 5, 15, 30 or 40 records an
				// achievement.
				getAchievement (currentSelectedPlayer.CurrentLevel);
				// Every index adds 0.01 catch speed. Higher indexes also set hero bonuses, each
				// recomputed as a total for the new level rather than added on.
				if (playerIndex == 1) {
						currentSelectedPlayer.CatchSpeed += 0.01f;
						updateString_01 = "抓取速度：+1%";
				} else if (playerIndex == 2) {
						currentSelectedPlayer.CatchSpeed += 0.01f;
						// level / 50f is evaluated first, so HP 300 at new level 6 gives 300 ×
						// 0.12 = 36.
						int bloodValue = Convert.ToInt32 (GlobalDataManager.CurrentUser.CurrentHero.HP * (currentSelectedPlayer.CurrentLevel / 50f));
						currentSelectedPlayer.AddHeroBlood = bloodValue;
						Debug.Log ("currentSelectedPlayer.AddHeroBlood" + currentSelectedPlayer.AddHeroBlood);
						updateString_01 = "抓取速度：+1%";
						updateString_02 = "英雄血量： +" + bloodValue;
				} else if (playerIndex == 3) {
						currentSelectedPlayer.CatchSpeed += 0.01f;
						int bloodValue = Convert.ToInt32 (GlobalDataManager.CurrentUser.CurrentHero.HP * (currentSelectedPlayer.CurrentLevel / 50f));
						double attackValue = GlobalDataManager.CurrentUser.CurrentHero.Attack * (currentSelectedPlayer.CurrentLevel / 50f);
						currentSelectedPlayer.AddHeroBlood = bloodValue;
						currentSelectedPlayer.AddHeroAttack = attackValue;
						updateString_01 = "抓取速度：+1%";
						updateString_02 = "英雄血量： +" + bloodValue;
						// The popup rounds to a whole percent. Attack 0.1 at level 6 gives 0.012,
						// which is 1.2%, shown as +1%.
						updateString_03 = "英雄攻击： +" + Mathf.RoundToInt ((float)attackValue * 100) + "%";
				} else if (playerIndex == 4) {
						currentSelectedPlayer.CatchSpeed += 0.01f;
						int bloodValue = Convert.ToInt32 (GlobalDataManager.CurrentUser.CurrentHero.HP * (currentSelectedPlayer.CurrentLevel / 50f));
						currentSelectedPlayer.AddHeroBlood = bloodValue;
						double attackValue = GlobalDataManager.CurrentUser.CurrentHero.Attack * (currentSelectedPlayer.CurrentLevel / 50f);
						currentSelectedPlayer.AddHeroAttack = attackValue;
						double critValue = GlobalDataManager.CurrentUser.CurrentHero.CritRate * (currentSelectedPlayer.CurrentLevel / 50f);
						currentSelectedPlayer.AddHeroCrit = critValue;
						updateString_01 = "抓取速度：+1%";
						updateString_02 = "英雄血量： +" + bloodValue;
						updateString_03 = "英雄攻击： +" + Mathf.RoundToInt ((float)attackValue * 100) + "%";
						updateString_04 = "英雄暴击： +" + Mathf.RoundToInt ((float)critValue * 100) + "%";
				}
		
				// The button is reset after the level change, so it shows the next cost or the max
				// state.
				if (currentSelectedPlayer.CurrentLevel >= currentSelectedPlayer.MaxLevel) {
						ResetButton (0);
				} else {
						ResetButton (GetNextLevelCoin (currentSelectedPlayer));
				}
				
				// Sets MusicName on the AudioManager of the main camera before the effect plays.
				Camera.main.transform.GetComponent<AudioManager> ().MusicName = AudioManager.eMusicName.Update;
				updateEffect.SetActive (true);
				EffectHelper.play (updateEffect);
				// The save happens before the labels are refreshed.
				SaveInfo ();
				//更新实际属性值...
				PanelDataRefresh ();
				// Passes every bonus line the chosen index produced. ShowUpdateInfo skips the
				// empty ones after the first.
				ShowUpdateInfo (updateString_01, updateString_02, updateString_03, updateString_04, new Vector3 (-11, 50, 0));
		}

		private void getAchievement (int level)
		{
				//是成就的条件 满足条件
				bool addAchieve = false;
				//超过这个角色的成就类型的总数
				int judgenum = 0;
				// Only the four listed levels create an achievement. Any other level leaves
				// addAchieve false and nothing is recorded.
				switch (level) {
				case 5://5级
			
						judgenum = 3;
						addAchieve = true;
						break;
				case 15://15级
			
						judgenum = 4;
						addAchieve = true;
						break;
				case 30://30级
			
						judgenum = 5;
						addAchieve = true;
						break;
				case 40://40级
			
						judgenum = 6;
						addAchieve = true;
						break;
						
				}
				//AchievementData3 成就每类型第 1件成就
				//AchievementData4 成就每类型第 2件成就									
				//AchievementData5 成就每类型第 3件成就									
				//AchievementData6 成就每类型第 4件成就		
				if (addAchieve) {
						AchievementData data = new AchievementData ();
						data.Id = judgenum;
						// judgenum, which runs from 3 to 6, indexes the AchievementData3 arrays,
						// so those arrays need at least 7 entries.
						data.awardCount = GlobalDataManager.AchievementData3_awardCount [judgenum];
						data.canGet = true;
						data.Describe = GlobalDataManager.AchievementData3_Describe [judgenum];
						data.isGet = false;
						data.Name = GlobalDataManager.AchievementData3_Name [judgenum];
						data.requrtCount = GlobalDataManager.AchievementData3_requrtCount [judgenum];
						// The type is always 3 for these player-level achievements.
						data.Type = 3;
						GlobalFunctionManager.AddAchievementDataToLocalString (data);
				}

		}
		
		private void UpdateHero (GameObject button)
		{
				float cost = 0;
				string updateString_01 = string.Empty;
				Vector3 effectPos = Vector3.zero;
				// The clicked button is identified by name. Each branch checks the cap of 50,
				// compounds the cost, checks the coins, then charges, levels up and refreshes only
				// its own row.
				if (button.name == updateBloodButton.name) {
						if (GlobalDataManager.CurrentUser.CurrentHero.BloodLevel >= 50) {
				
								return;
						}
			
						cost = 500;
						// The loop runs level − 1 times, so at level 1 the cost is 500 and at
						// level 2 it is 531.25.
						for (int i = 1; i < GlobalDataManager.CurrentUser.CurrentHero.BloodLevel; i++) {
								cost += cost / 16;
						}
						// The charge casts with (int), which drops the fraction, so 531.25 is
						// charged as 531. The displayed price comes from GetNextLevelCostForHero,
						// which rounds instead.
						if (GlobalDataManager.CurrentUser.CurrentUserCoin - (int)cost < 0) {
								Debug.Log ("金币不足!");
								NotEnoughCoinMethod ();
								return;
						}
				GlobalDataManager.hehe = true;
						GlobalDataManager.CurrentUser.CurrentUserCoin -= (int)cost;
						GlobalDataManager.CurrentUser.CurrentHero.BloodLevel++;
						// The coin label is updated directly here, because only this row is
						// refreshed, not the whole panel.
						totalCoin.text = GlobalDataManager.CurrentUser.CurrentUserCoin.ToString ();
						// Each blood level adds a flat 30 HP, which matches the +30 step shown in
						// the row.
						GlobalDataManager.CurrentUser.CurrentHero.HP += 30;
			
						updateString_01 = "血量：+30";
						effectPos = new Vector3 (50, 12, 0);
			
						RefreshHeroInfo (sprite_01, GetNextLevelCostForHero (500, GlobalDataManager.CurrentUser.CurrentHero.BloodLevel, 16), GlobalDataManager.CurrentUser.CurrentHero.HP, 30f, GlobalDataManager.CurrentUser.CurrentHero.BloodLevel);
				} else if (button.name == updateAttackButton.name) {
						if (GlobalDataManager.CurrentUser.CurrentHero.AttackLevel >= 50) {
				
								return;
						}
			
						// Attack uses base 400 and divisor 15, so level 2 costs 400 + 26.67 =
						// 426.67, charged as 426.
						cost = 400;
			
						for (int i = 1; i < GlobalDataManager.CurrentUser.CurrentHero.AttackLevel; i++) {
								cost += cost / 15;
						}
						if (GlobalDataManager.CurrentUser.CurrentUserCoin - (int)cost < 0) {
								NotEnoughCoinMethod ();
								return;
						}
				GlobalDataManager.hehe = true;
						GlobalDataManager.CurrentUser.CurrentUserCoin -= (int)cost;
						GlobalDataManager.CurrentUser.CurrentHero.AttackLevel++;
						totalCoin.text = GlobalDataManager.CurrentUser.CurrentUserCoin.ToString ();
						// One level adds 0.01, which the row shows as one percentage point.
						GlobalDataManager.CurrentUser.CurrentHero.Attack += 0.01;
			
						updateString_01 = "攻击：+1%";
						effectPos = new Vector3 (50, -57, 0);
			
						RefreshHeroInfo (sprite_02, GetNextLevelCostForHero (400, GlobalDataManager.CurrentUser.CurrentHero.AttackLevel, 15), (float)GlobalDataManager.CurrentUser.CurrentHero.Attack, 0.01f, GlobalDataManager.CurrentUser.CurrentHero.AttackLevel);
				} else if (button.name == updateCritButton.name) {
			
						if (GlobalDataManager.CurrentUser.CurrentHero.CritLevel >= 50) {
				
								return;
						}
			
						cost = 500;
						for (int i = 1; i < GlobalDataManager.CurrentUser.CurrentHero.CritLevel; i++) {
								cost += cost / 16;
						}
						if (GlobalDataManager.CurrentUser.CurrentUserCoin - (int)cost < 0) {
								NotEnoughCoinMethod ();
								return;
						}
			GlobalDataManager.hehe = true;
						GlobalDataManager.CurrentUser.CurrentUserCoin -= (int)cost;
						GlobalDataManager.CurrentUser.CurrentHero.CritLevel++;
						totalCoin.text = GlobalDataManager.CurrentUser.CurrentUserCoin.ToString ();
						// Crit uses the same 500 base and divisor 16 as blood, but steps CritRate
						// by 0.01.
						GlobalDataManager.CurrentUser.CurrentHero.CritRate += 0.01;
			
						updateString_01 = "暴击：+1%";
						effectPos = new Vector3 (50, -130, 0);
			
						RefreshHeroInfo (sprite_03, GetNextLevelCostForHero (500, GlobalDataManager.CurrentUser.CurrentHero.CritLevel, 16), (float)GlobalDataManager.CurrentUser.CurrentHero.CritRate, 0.01f, GlobalDataManager.CurrentUser.CurrentHero.CritLevel);
				}
				// Only a branch that completed a purchase leaves the matching popup text. The
				// sound, effect and label follow at the row's position.
				Camera.main.transform.GetComponent<AudioManager> ().MusicName = AudioManager.eMusicName.Update;
				updateEffect.SetActive (true);
				EffectHelper.play (updateEffect);
				ShowUpdateInfo (updateString_01, null, null, null, effectPos);
		}
		/// <returns>The next level cost for hero.</returns>
		/// <param name="baseCost">BaseLevelValue.</param>
		/// <param name="currentLevel">CurrentLevel.</param>
		/// <param name="divisor">Divisor. 血量. 除数.</param>
		private int GetNextLevelCostForHero (int baseCost, int currentLevel, float divisor)
		{
				// The cost compounds by 1/divisor per level above 1, so a currentLevel of 1 or
				// less returns baseCost. Convert.ToInt32 rounds to the nearest value, with ties
				// going to even.
				float cost = baseCost;
				for (int i = 1; i < currentLevel; i++) {
						cost += cost / divisor;
				}
				return Convert.ToInt32 (cost);
		}
		
		/// <summary>
		/// Seconds left in the stand animation before idle is played once.
		/// </summary>
		private float stateTimeSpan = 5f;

		/// <summary>
		/// 输入状态控制 
		/// </summary>
		private void ONInputStateControl ()
		{
				// Nothing happens until ShowTargetModels or BuyPlayerSuccess has assigned an
				// Animation.
				if (ani == null) {
						return;
				}
				// After 5 seconds of stand, idle is cross-faded in once at quarter speed. When it
				// stops playing, the countdown restarts and stand loops again.
				if (stateTimeSpan <= 0) {
		
						if (ani.IsPlaying ("stand")) {
								ani.CrossFade ("idle", 0.001f);
								ani ["idle"].speed = 0.25f;
								ani ["idle"].wrapMode = WrapMode.Once;
						}
	
						if (!ani.IsPlaying ("idle")) {
								stateTimeSpan = 5f;
								ani.CrossFade ("stand");
								ani ["stand"].speed = 0.25f;
								// This sets the wrapMode of the whole Animation component, not
								// only of the stand clip.
								ani.wrapMode = WrapMode.Loop;
						}
				} else {
						// The countdown advances only in frames where Update runs, which means
						// only while the interface is shown.
						stateTimeSpan -= Time.deltaTime;
				}
		}

		private bool canRotate;
		private Ray ray;
		private RaycastHit hitInfo;
		
		/// <summary>
		/// 鼠标点击拖动旋转角色方法.
		/// </summary>
		/// <param name='obj'>
		/// Object.
		/// </param>
		private void MouseDragRotate (GameObject obj)
		{
				if (obj == null) {
						return;
				}
				// On press, a ray is cast from UICamera.mainCamera through the mouse. Drag
				// rotation turns on only if the hit collider's name contains player or hero, and a
				// miss leaves it off.
				if (Input.GetMouseButtonDown (0) && !canRotate) {
						canRotate = false;
						ray = UICamera.mainCamera.ScreenPointToRay (Input.mousePosition);
						if (Physics.Raycast (ray, out hitInfo)) {
								GameObject hitObj = hitInfo.collider.gameObject;
								if (hitObj.name.Contains ("player") || hitObj.name.Contains ("hero")) {
				
										canRotate = true;
								} else {
										canRotate = false;
								}
						}
				} else if (Input.GetMouseButtonUp (0)) {
						// Releasing the button always ends drag rotation.
						canRotate = false;
				}
		
				if (canRotate) {
						float rotationX = Input.GetAxis ("Mouse X");
						// Very small horizontal mouse motion is ignored, so the model neither
						// drags nor auto-spins that frame.
						if (Math.Abs (rotationX) < 0.001f) {
								return;
						}
						// Each unit of Mouse X turns the model 20 degrees, in the direction
						// opposite to the mouse.
						obj.transform.Rotate (new Vector3 (0, -rotationX * 20, 0));
				} else {
						// When the model is not being dragged, it spins on its own at 2 × 20 = 40
						// degrees per second.
						obj.transform.Rotate (new Vector3 (0, 2 * Time.deltaTime * 20, 0));
				}
		}

		/// <summary>
		/// The first light step happens after 0.3 seconds. After that, Update passes 0.1 as the
		/// interval.
		/// </summary>
		private float timeSpan = 0.3f;
		//当前彩灯的索引
		private int currentLightIndex = 1;
		private GameObject lightSprite;
		private GameObject darkSprite;

		/// <summary>
		/// 用于多彩光圈交替显示的控制方法.
		/// </summary>
		/// <param name='myTimeSpan'>
		/// My time span.
		/// </param>
		private void ColorfulLightControl (float myTimeSpan)
		{
				if (timeSpan <= 0) {
						timeSpan = myTimeSpan;
			
			
						// Lights 1 to 4 are looked up by name each tick. If a name is missing,
						// Find returns null and SetActive throws.
						for (int i = 1; i < 5; i++) {
								
								
								// The lambdas capture the loop variable i, but Find runs at once,
								// so each search uses the current value of i.
								lightSprite = colorfulLightContainer.Find (P => P.name == "Sprite_" + i);
								darkSprite = colorfulLightContainer.Find (P => P.name == "DarkSprite_" + i);
				
								// On each tick one light shows its dark sprite and the other three
								// are lit. With currentLightIndex 2, light 2 is dark and lights 1,
								// 3 and 4 are lit.
								if (i == currentLightIndex) {
										//当前索引的彩灯关闭
										lightSprite.SetActive (false);
										darkSprite.SetActive (true);
								} else {
										//其余彩灯打开
										lightSprite.SetActive (true);
										darkSprite.SetActive (false);
								}
						}
						// The dark light moves through 1, 2, 3, 4 and then wraps back to 1.
						currentLightIndex++;
						if (currentLightIndex > 4) {
								currentLightIndex = 1;
						}
				} else {
						timeSpan -= Time.deltaTime;
				}

		}
		/// <summary>
		/// 界面的显示与关闭的状态控制
		/// </summary>
		private void InterfaceShowControl ()
		{
				// The activeSelf checks make repeated sets of the same ISShow value do no sliding.
				// Closing saves before it slides out.
				if (isShow && !updateInterface.activeSelf) {
						uiManager.InterfaceSlideIn (updateInterface, null, true, null);
				} else if (!isShow && updateInterface.activeSelf) {
						SaveInfo ();
						// SlideOutReady is named here together with this object, for the slide-out
						// call.
						uiManager.InterfaceSlideOut (updateInterface, "SlideOutReady", false, gameObject);
				}
		}

		private void DestroyTheValueLabel ()
		{
				// An early return when there is nothing to clear.
				if (labelCollection.Count == 0) {
						return;
				}
				foreach (GameObject obj in labelCollection) {
						// Labels that were already destroyed compare equal to null in Unity and
						// are skipped.
						if (obj != null) {
								GameObject.Destroy (obj);
						}
				}
				labelCollection.Clear ();
		}

		private void SlideOutReady ()
		{
				// Deactivating the interface lets InterfaceShowControl slide it in again. The
				// position is reset to the origin.
				updateInterface.SetActive (false);
				updateInterface.transform.position = new Vector3 (0, 0, 0);
		}
		

		//购买金币按钮上的响应
		private GameObject buyCoinInterface;
		
		private void BuyCoinButtonOnClick (GameObject button)
		{
				// Null is rejected, so this method can also be called directly, as
				// NotEnoughCoinMethod does.
				if (button == null) {
						return;
				}
				// The upgrade interface is hidden directly. This does not change isShow.
				updateInterface.SetActive (false);
	
				// The shop object is cached after the first call. An existing
				// BuyCoinInterface(Clone) child is reused, and otherwise the prefab is loaded and
				// placed under the UI camera's UIPanel at unit scale.
				if (buyCoinInterface == null) {
			
						Transform temp = transform.FindChild ("BuyCoinInterface(Clone)");
						if (temp == null) {
								UnityEngine.Object obj_01 = Resources.Load ("Prefabs/UI/BuyCoinInterface");
								buyCoinInterface = (GameObject)UnityEngine.Object.Instantiate (obj_01);
								buyCoinInterface.layer = LayerMask.NameToLayer ("2dUI");
								buyCoinInterface.transform.parent = UICamera.mainCamera.transform.FindChild ("UIPanel");
								buyCoinInterface.transform.localScale = new Vector3 (1, 1, 1);
								buyCoinInterface.transform.localPosition = new Vector3 (0, 0, 0);
								obj_01 = null;
						} else {
								buyCoinInterface = temp.gameObject;
						}
				}
				BuyCoinInterfaceControl control = buyCoinInterface.transform.GetComponent<BuyCoinInterfaceControl> ();
				// The shop is shown through its own ISShow property.
				control.ISShow = true;

		}
		/// <summary>
		/// 切换角色
		/// </summary>
		private void SwitchPlayer (GameObject button)
		{
				// Page buttons do nothing while the hero panel is showing.
				if (isShowHeroPanel) {
						return;
				}
				// The index is clamped to 1 to 4. Assigning through PlayerIndex refreshes the data
				// and shows the new model.
				if (button.name == previousPageButton.name) {
						if (playerIndex > 1) {
								PlayerIndex--;
								
						}
				} else if (button.name == nextPageButton.name) {
						if (playerIndex < 4) {
								PlayerIndex++;
								
						}
				}
		
				Debug.Log ("PlayerIndex：" + PlayerIndex);
				// The name label and the enabled state of the page buttons follow the index.
				// Previous is off at 1 and next is off at 4.
				if (playerIndex == 1) {
						nameLabel.text = "小飞虾";
						nextPageButton.isEnabled = true;
						previousPageButton.isEnabled = false;
				} else if (playerIndex == 2) {
						nameLabel.text = "星大虾";
						nextPageButton.isEnabled = true;
						previousPageButton.isEnabled = true;
				} else if (playerIndex == 3) {
						nameLabel.text = "虾老板";
						nextPageButton.isEnabled = true;
						previousPageButton.isEnabled = true;
				} else if (playerIndex == 4) {
						nameLabel.text = "蜘蛛虾";
						nextPageButton.isEnabled = false;
						previousPageButton.isEnabled = true;
				}
		}


		private void SaveInfo ()
		{
				
				// Writes the whole CurrentUser to storage. It is called after purchases, player
				// upgrades and closing.
				GlobalFunctionManager.SaveUserInfo (GlobalDataManager.CurrentUser);
		}

		private void CloseButtonOnClick (GameObject button)
		{
				if (button == null) {
						return;
				}
				// The existing Player-tagged object and the shadow plane are destroyed at once,
				// before a replacement is spawned.
				DestroyImmediate (GameObject.FindGameObjectWithTag ("Player"));
				DestroyImmediate (GameObject.Find ("ShadowPlane(Clone)"));
				string playerSpwan = "player_Map_01";
				float heroSpeed = 0.3f;
				// The active player's name picks the prefab and hero speed. A name not in the list
				// keeps player_Map_01 at speed 0.3.
				switch (GlobalDataManager.CurrentUser.CurrentPlayer.Name) {
				case "player_battle_01":
						playerSpwan = "player_mode_01";
						heroSpeed = 0.3f;
						break;
	

				case "player_battle_02":
						playerSpwan = "player_mode_02";
						heroSpeed = 0.5f;
						break;
				case "player_battle_03":
						playerSpwan = "player_mode_03";
						heroSpeed = 0.5f;
						break;
				case "player_battle_04":
						playerSpwan = "player_mode_04";
						heroSpeed = 0.75f;
						break;
				}
				
				GameObject go = Utils.loadObject ("Prefabs/Core", playerSpwan) as GameObject;
				GameObject player =
						UnityEngine.Object.Instantiate (go) as GameObject;
				// The spawned prefab needs a ModeSelectionSceneControl component to receive the
				// speed.
				player.GetComponent<ModeSelectionSceneControl> ().HeroSpeed = heroSpeed;
				// Going through ISShow slides the interface out and saves the user data.
				ISShow = false;
		}
		//金币不足时执行的方法
		private void NotEnoughCoinMethod ()
		{
				// Opens the coin shop, which also hides this interface, and then shows a tip for 1
				// second under this object's parent.
				BuyCoinButtonOnClick (buyCoinButton.gameObject);
				GlobalFunctionManager.ShowTips ("金币不足 请购买", 1f, this.transform.parent);

		}

		private void ShowUpdateInfo (String newString_1, String newString_2, String newString_3, String newString_4,Vector3 pos)
		{
				// The first line is always shown. Each further non-empty line follows 0.7 seconds
				// after the previous one. A player 4 upgrade shows four labels at 0, 0.7, 1.4 and
				// 2.1 seconds, all at the same position.
				StartCoroutine (InitValueLabel (newString_1,0,pos));
			if(!string.IsNullOrEmpty(newString_2))	StartCoroutine (InitValueLabel (newString_2,0.7f,pos));
			if(!string.IsNullOrEmpty(newString_3))StartCoroutine (InitValueLabel (newString_3,1.4f,pos));
			if(!string.IsNullOrEmpty(newString_4))StartCoroutine (InitValueLabel (newString_4,2.1f,pos));
			
		}
		
		IEnumerator InitValueLabel (String showString, float delayTime,Vector3 pos)
		{
				// A label whose delay ends after DestroyTheValueLabel has run is still created and
				// stays until the next clear.
				yield return new WaitForSeconds (delayTime);
				UnityEngine.Object obj_01 = Resources.Load ("Prefabs/UI/ValueLabel");
				GameObject Obj = (GameObject)UnityEngine.Object.Instantiate (obj_01);
				Obj.layer = gameObject.layer;
				// Parented under updateInterface, so the label moves and hides with the interface.
				Obj.transform.parent = updateInterface.transform;
				Obj.transform.localPosition = pos;
				Obj.transform.localScale = new Vector3 (1, 1, 1);
				// Depth 15, a green colour and font size 20 style the floating label.
				Obj.GetComponent<UIWidget> ().depth = 15;
				Obj.GetComponent<UIWidget> ().color = Color.green;
				Obj.GetComponent<UILabel> ().text = showString;
				Obj.GetComponent<UILabel> ().fontSize = 20;

				// Tracked so that DestroyTheValueLabel can remove it later.
				labelCollection.Add (Obj);
				
		}
		


}
