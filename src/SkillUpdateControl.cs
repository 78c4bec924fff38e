/*
 * Runs the skill upgrade panel for the current hero's three skills, which Awake finds by name.
 * Clicking a toggle or reopening the panel goes through SwitchSkill. It picks the skill from the
 * toggles' states, prices the next level with GetNextLevelCoin, fills the labels through
 * RefreshTheSkillInfo and swaps the skill picture. UpdateSkill charges coins, raises the level,
 * damage and cooling time on the shared currentSkill, saves the user and re-runs SwitchSkill
 * before spawning floating change labels. Without enough coins it hides the panel and opens the
 * coin purchase interface instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillUpdateControl : MonoBehaviour {
		//技能界面
		private GameObject skillInterface;
		private GameObject buyCoinInterface;

		private UIToggle skillTog_1;
		private UIToggle skillTog_2;
		private UIToggle skillTog_3;

		private float timeSpan = 0.5f;


		private UILabel levelLabel_1;     //三种技能等级显示
		private UILabel levelLabel_2;
		private UILabel levelLabel_3;

		private UILabel attackLabel_Current;        //技能基本信息  如：冷却时间
		private UILabel coolingLabel_Current;
		private UILabel levelLabel_Current;
		private UILabel describingLabel_Current;

		private UILabel attackLabel_Next;
		private UILabel coolingLabel_Next;
		private UILabel levelLabel_Next;
		private UILabel describingLabel_Next;

		private UIImageButton updateButton;             //升级按钮
		private UILabel valueLabel;
		private GameObject coinSprite;
		private GameObject sprite;

		private UILabel identifyLabel_1;        //若为攻击技能  则为“攻击力：”
		private UILabel identifyLabel_2;

		private UIImageButton closeButton;       //关闭界面


		/// <summary>
		/// Damage per level for the magic and blood skills: index level-1 holds the value at that
		/// level, so indexing by the current level gives the next level's value. Each table has 20
		/// entries; for example, at level 3 the magic table reads 45 now and 55 as the next value.
		/// </summary>
		private int[] magicSkillDamage = new int[] { 25,35,45,55,65,75,85,95,103,111,119,127,135,143,151,156,161,166,171,176 };//魔法技能根据等级划分攻击力
		private int[] bloodSkillDamage = new int[] { 15,23,31,39,47,55,63,69,75,81,87,93,99,105,111,116,121,126,131,136 };

	
		private Skill skill_1;
		private Skill skill_2;
		private Skill skill_3;

		private List<GameObject> labelCollection = new List<GameObject>();


		/// <summary>
		/// Skill the panel currently shows. Only SwitchSkill sets it, and RefreshTheSkillInfo,
		/// UpdateSkill and SaveInfo read it, so SwitchSkill must run before any upgrade click.
		/// </summary>
		private Skill currentSkill;

		public GameObject updateEffect;

		private GameObject skillPics;

		private bool canPlayAnimation=false;



		private bool isShow = false;
		/// <summary>
		/// Setting this property slides the panel in or out. On showing, it also resets to the
		/// first skill, hides the upgrade effect and removes floating labels left from earlier
		/// upgrades.
		/// </summary>
		public bool ISShow
		{
			get{
				return isShow;
			}
			set{
				isShow=value;
				InterfaceShowControl();
				if(isShow){
					skillTog_1.value=true;
					updateEffect.SetActive(false);
					SwitchSkill(skillTog_1.gameObject);
					DestroyTheValueLabel();
				}
				
			}
		}

		
		AllUIManager uiManager;


		void Awake()
		{
			uiManager = AllUIManager.getInstance();

			// Find returns null for a missing name, and InitData in Start reads all three skills,
			// so the hero's list must hold MagicAttack, Shield and Blooding.
			skill_1 = GlobalDataManager.CurrentUser.CurrentHero.Skills.Find(p => p.Name == "MagicAttack");
			skill_2 = GlobalDataManager.CurrentUser.CurrentHero.Skills.Find(p => p.Name == "Shield");
			skill_3 = GlobalDataManager.CurrentUser.CurrentHero.Skills.Find(p => p.Name == "Blooding");

			skillInterface = transform.FindChild ("SkillInterface").gameObject;
			skillInterface.SetActive (false);
			updateEffect = skillInterface.transform.FindChild("Effect").gameObject;
			updateEffect.SetActive (false);

			skillTog_1 = transform.FindChild ("SkillInterface/Toggle_1").gameObject.GetComponent<UIToggle> ();
			skillTog_2 = transform.FindChild ("SkillInterface/Toggle_2").gameObject.GetComponent<UIToggle> ();
			skillTog_3 = transform.FindChild ("SkillInterface/Toggle_3").gameObject.GetComponent<UIToggle> ();

			levelLabel_1 = skillTog_1.transform.FindChild("LevelLabel").gameObject.GetComponent<UILabel> ();
			levelLabel_2 = skillTog_2.transform.FindChild("LevelLabel").GetComponent<UILabel>();
			levelLabel_3 = skillTog_3.transform.FindChild("LevelLabel").GetComponent<UILabel>();

			attackLabel_Current = skillInterface.transform.FindChild ("SkillInfoSprite/CurrentLevel/AttackLabel").gameObject.GetComponent<UILabel> ();
			coolingLabel_Current = skillInterface.transform.FindChild ("SkillInfoSprite/CurrentLevel/CoolingLabel").gameObject.GetComponent<UILabel> ();
			describingLabel_Current = skillInterface.transform.FindChild ("SkillInfoSprite/CurrentLevel/DescribingLabel").gameObject.GetComponent<UILabel>();

			attackLabel_Next = skillInterface.transform.FindChild ("SkillInfoSprite/NextLevel/AttackLabel").gameObject.GetComponent<UILabel> ();
			coolingLabel_Next = skillInterface.transform.FindChild ("SkillInfoSprite/NextLevel/CoolingLabel").gameObject.GetComponent<UILabel> ();
			levelLabel_Next = skillInterface.transform.FindChild ("SkillInfoSprite/NextLevel/LevelLabel").gameObject.GetComponent<UILabel> ();
			describingLabel_Next = skillInterface.transform.FindChild ("SkillInfoSprite/NextLevel/DescribingLabel").gameObject.GetComponent<UILabel> ();

			updateButton = transform.FindChild("SkillInterface/UpdateButton").gameObject.GetComponent<UIImageButton>();

			valueLabel = updateButton.gameObject.transform.FindChild("ValueLabel").gameObject.GetComponent<UILabel> ();

			coinSprite = updateButton.gameObject.transform.FindChild ("CoinSprite").gameObject;
			sprite=updateButton.gameObject.transform.FindChild("Sprite").gameObject;

			identifyLabel_1 =skillInterface.transform.FindChild("SkillInfoSprite/IdentifyLabel_1").gameObject.GetComponent<UILabel>();
			identifyLabel_2 =skillInterface.transform.FindChild("SkillInfoSprite/IdentifyLabel_2").gameObject.GetComponent<UILabel>();

			skillPics=skillInterface.transform.FindChild("SkillInfoSprite/SkillPicSprite").gameObject;

			closeButton = transform.FindChild ("SkillInterface/CloseButton").GetComponent<UIImageButton> ();
			// All three toggles share one handler, which decides the skill from the toggles'
			// values rather than from the clicked object.
			UIEventListener.Get (skillTog_1.gameObject).onClick = SwitchSkill;
			UIEventListener.Get (skillTog_2.gameObject).onClick = SwitchSkill;
			UIEventListener.Get (skillTog_3.gameObject).onClick = SwitchSkill;

			UIEventListener.Get (updateButton.gameObject).onClick = UpdateSkill;
			UIEventListener.Get (closeButton.gameObject).onClick=CloseButtonOnClick;


		}


		
		void Start () {
			InitData ();
		}
		
		void Update () {
		

		}


		/// <summary>
		/// 初始化数据
		/// </summary>
		private void InitData()
		{
			levelLabel_1.text = "LV."+skill_1.SkillLevel.ToString();
			levelLabel_2.text = "LV."+skill_2.SkillLevel.ToString();
			levelLabel_3.text = "LV."+skill_3.SkillLevel.ToString();

			// Runs in Start, after Awake has looked up the skills and labels; selecting toggle 1
			// first makes SwitchSkill show the magic skill.
			skillTog_1.value=true;
			SwitchSkill(skillTog_1.gameObject);
		}


		//--------------------------------------技能切换
		private void SwitchSkill(GameObject toggle)
		{
			// Digit matched against picture names below: children of skillPics whose names contain
			// it are shown and the rest hidden.
			int tipDamageIdentify = 1;
			// The argument is not read: toggles are checked in the order 1, 2, and any other state
			// falls through to the third skill.
			if (skillTog_1.value) {
				currentSkill=skill_1;
				

				levelLabel_1.text="LV."+skill_1.SkillLevel.ToString();

				identifyLabel_1.text="攻击力：";
				identifyLabel_2.text="攻击力：";
				tipDamageIdentify=1;
			} 
			else if(skillTog_2.value) {
				currentSkill=skill_2;
				levelLabel_2.text="LV."+skill_2.SkillLevel.ToString();

				identifyLabel_1.text="格挡值：";
				identifyLabel_2.text="格挡值：";
				tipDamageIdentify=2;
			}

			else {
				currentSkill=skill_3;
				levelLabel_3.text="LV."+skill_3.SkillLevel.ToString();
		
				identifyLabel_1.text="加血值：";
				identifyLabel_2.text="加血值：";
				tipDamageIdentify=3;
			}

			//----------------------计算下次升级花费
			if (currentSkill.SkillLevel >= currentSkill.MaxLevel) {
				ResetButton(-1);
			}
			else
			{
				ResetButton(GetNextLevelCoin(currentSkill.Name,currentSkill.SkillLevel));
			}

			RefreshTheSkillInfo (currentSkill);

			//切换显示的技能图片
			for(int i=0;i<skillPics.transform.childCount;i++)
			{
				GameObject pic=skillPics.transform.GetChild(i).gameObject;
				if(pic.name.Contains(tipDamageIdentify.ToString()))
				{
					pic.SetActive(true);
				}
				else{
					pic.SetActive(false);
				}
			}

			// This check comes after ResetButton, which re-enables the button for any non-negative
			// price, so a skill that is not open stays disabled.
			if(currentSkill.IsOpen==false)
			{
				updateButton.isEnabled=false;
				return;
			}
			else{updateButton.isEnabled=true;}
		}

		/// <summary>
		/// 显示技能信息
		/// </summary>
		private void RefreshTheSkillInfo(Skill skill)
		{

			// Current values come straight from the skill. Next values come from the damage tables
			// or the shield formula, and the max-level cases repeat the current value.
			attackLabel_Current.text=skill.SkillDamage.ToString();
			coolingLabel_Current.text=skill.CoolingTime.ToString();
			levelLabel_Next.text="（LV."+(skill.SkillLevel+1).ToString()+"）";

			if(skill.Name=="MagicAttack")
			{
				describingLabel_Current.text="[70BCFA]瞬间向怪物打出[FFFB00]"+skill.SkillDamage+"[70BCFA]点额外伤害";
				if(currentSkill.SkillLevel>=currentSkill.MaxLevel)
				{
					attackLabel_Next.text="0";
					describingLabel_Next.text="[70BCFA]瞬间向怪物打出[FFFB00]"+skill.SkillDamage+"[70BCFA]点额外伤害";
				}else
				{
				// Shows the gain to the next level: at level 3 with 45 damage, 55 - 45 gives 10.
				attackLabel_Next.text=(magicSkillDamage[skill.SkillLevel]-skill.SkillDamage).ToString();
				describingLabel_Next.text="[70BCFA]瞬间向怪物打出[FFFB00]"+magicSkillDamage[skill.SkillLevel]+"[70BCFA]点额外伤害";
				}
			}
			else if(skill.Name=="Shield")
			{
				int addValue=GetNextLevelDamage(skill.SkillLevel);
				// Overwrites the value just computed with the next level's shield value: 20% plus
				// 2% per level above 1, e.g. level 3 shows level 4's 26.
				addValue=20+skill.SkillLevel*2;
				attackLabel_Current.text=skill.SkillDamage.ToString()+"%";
				describingLabel_Current.text="[70BCFA]8秒内每次受到怪物攻击可抵挡[FFFB00]"+skill.SkillDamage+"[70BCFA]%伤害";
				// Each shield level adds a flat 2 percent, matching the 2-per-level step in
				// UpdateSkill.
				attackLabel_Next.text="2"+"%";
				if(currentSkill.SkillLevel>=currentSkill.MaxLevel)
				{
					describingLabel_Next.text="[70BCFA]8秒内每次受到怪物攻击可抵挡[FFFB00]"+skill.SkillDamage+"[70BCFA]%伤害";
				}else
				{
				describingLabel_Next.text="[70BCFA]8秒内每次受到怪物攻击可抵挡[FFFB00]"+addValue.ToString()+"[70BCFA]%伤害";
				}
			}
			else
			{
				describingLabel_Current.text="[70BCFA]瞬间增加英雄血量[FFFB00]"+skill.SkillDamage;
				if(currentSkill.SkillLevel>=currentSkill.MaxLevel)
				{
					attackLabel_Next.text="0";
					describingLabel_Next.text="[70BCFA]瞬间增加英雄血量[FFFB00]"+skill.SkillDamage;
				}else
				{
				// Same gain as in the magic branch, taken from the blood table: level 3 with 31
				// shows 39 - 31 = 8.
				attackLabel_Next.text=(bloodSkillDamage[skill.SkillLevel]-skill.SkillDamage).ToString();
				describingLabel_Next.text="[70BCFA]瞬间增加英雄血量[FFFB00]"+bloodSkillDamage[skill.SkillLevel];
				}
			}

			// Shows the seconds the next upgrade will take off the cooling time.
			coolingLabel_Next.text=GetNextLevelCoolingTime(skill.SkillLevel).ToString();

			// Tests equality only; at the maximum it overrides the next-level column with MAX and
			// zero values.
			if(currentSkill.SkillLevel==currentSkill.MaxLevel)
			{
				levelLabel_Next.text="（MAX）";
				attackLabel_Next.text="0";
				coolingLabel_Next.text="0";
			}
		}

		/// <summary>
		/// 获取下次升级所需花费金币
		/// </summary>
		/// <returns>The next level coin.</returns>
		/// <param name="skillName">Skill name.</param>
		/// <param name="currentLevel">Current level.</param>
		private int GetNextLevelCoin(string skillName,int currentLevel)
		{
			// Price is a per-skill base of 250, 100 or 70, plus 250 + 10*i for each i from 1 up to
			// one below the current level. Magic at level 3 costs 250 + 260 + 270 = 780, and any
			// skill at level 1 costs only its base.
			int cloGrowSpeed=10;
			int returnValue;
			int originCost=250;
			if(skillName=="MagicAttack")
			{
				returnValue=250;
			}
			else if(skillName=="Shield")
			{
				returnValue=100;
			}else
			{
				returnValue=70;
			}
			for(int i=1;i<currentLevel;i++)
			{
				returnValue+=(originCost+i*cloGrowSpeed);
			}
			return returnValue;
		}

		private void ResetButton(int costCoin)
		{
			// A negative cost means the skill is maxed: the button is disabled and the coin icons
			// are hidden. Any other value re-enables the button and shows the price.
			if(costCoin<0)
			{
				valueLabel.text="最大等级";
				valueLabel.GetComponent<UIWidget>().pivot=UIWidget.Pivot.Left;
				sprite.SetActive(false);
				coinSprite.SetActive(false);
				updateButton.isEnabled=false;
			}
			else
			{
				updateButton.isEnabled=true;
				valueLabel.text=costCoin.ToString()+" 升级";
				valueLabel.GetComponent<UIWidget>().pivot=UIWidget.Pivot.Right;
				sprite.SetActive(true);
				coinSprite.SetActive(true);
			}

		}


		//------------------------更新技能
		private void UpdateSkill(GameObject button)
		{
			// Stops an upgrade of a maxed skill even if the button was still clickable.
			if(currentSkill.SkillLevel>=currentSkill.MaxLevel)
			{
				ResetButton(-1);
				return;
			}
			int costValue=GetNextLevelCoin(currentSkill.Name,currentSkill.SkillLevel);
			// Coins exactly equal to the cost count as enough.
			bool isEnough=(GlobalDataManager.CurrentUser.CurrentUserCoin-costValue<0)?false:true;

			if(isEnough==false)
			{
				NotEnoughCoinMethod();
				return;
			}
			Camera.main.transform.GetComponent<AudioManager> ().MusicName = AudioManager.eMusicName.Update;
			GlobalDataManager.hehe = true;
			GlobalDataManager.CurrentUser.CurrentUserCoin-=costValue;
			// Price for the following level, computed before SkillLevel is raised, hence the +1;
			// SwitchSkill below sets it again.
			ResetButton(GetNextLevelCoin(currentSkill.Name,currentSkill.SkillLevel+1));

			// The reduction depends on the level before the increment: going from 4 to 5 removes 5
			// seconds, and from 5 to 6 removes 3.
			int reduceTime=GetNextLevelCoolingTime(currentSkill.SkillLevel);
			currentSkill.SkillLevel+=1;
			currentSkill.CoolingTime-=reduceTime;

			string damageString;
			string coolingString="冷却:"+"-"+reduceTime+"s";

			if(currentSkill.Name=="MagicAttack")
			{
				// Damage is set before SwitchSkill and SaveInfo so the labels and the save see it.
				// SkillLevel-1 indexes the new level and SkillLevel-2 the previous one, giving the
				// gain shown in the floating label.
				currentSkill.SkillDamage=magicSkillDamage[currentSkill.SkillLevel-1];
				SwitchSkill(skillTog_1.gameObject);
				SaveInfo();
				damageString="攻击:"+"+"+(magicSkillDamage[currentSkill.SkillLevel-1]-magicSkillDamage[currentSkill.SkillLevel-2]);
			}
			else if(currentSkill.Name=="Shield")
			{
				// Shield value is 20 plus 2 per level above 1: level 2 gives 22, level 5 gives 28.
				int damage=20+(currentSkill.SkillLevel-1)*2;
				currentSkill.SkillDamage=damage;
				SwitchSkill(skillTog_2.gameObject);
				SaveInfo();
				damageString="防御:"+"+"+2+"%";
			}else
			{
				currentSkill.SkillDamage=bloodSkillDamage[currentSkill.SkillLevel-1];
				SwitchSkill(skillTog_3.gameObject);
				SaveInfo();
				damageString="加血:"+"+"+(bloodSkillDamage[currentSkill.SkillLevel-1]-bloodSkillDamage[currentSkill.SkillLevel-2]);
			}

			// The effect stays active until ISShow hides it on the next showing.
			updateEffect.SetActive(true);
			EffectHelper.play(updateEffect);

			ShowUpdateInfo(damageString,coolingString);

		}

		/// <summary>
		/// Seconds the upgrade from skillLevel takes off the cooling time: 5 below level 5, 3 for
		/// levels 5 to 9, 2 for 10 to 14, and 0 from 15 on.
		/// </summary>
		private int GetNextLevelCoolingTime(int skillLevel)
		{
			int returnValue;
			if(skillLevel<5)
			{
				returnValue=5;
			}
			else if(skillLevel>=5 && skillLevel<10)
			{
				returnValue=3;
			}
			else if(skillLevel>=10 && skillLevel<15)
			{
				returnValue=2;
			}else
			{
				returnValue=0;
			}
			return returnValue;
		}

		//用于显示升级伤害变化
		private int GetNextLevelDamage(int skillLevel)
		{
			// Tiers: 15 up to level 8, 10 for levels 9 to 14, and 5 above that.
			int returnValue;
			if(skillLevel<=8)
			{
				returnValue=15;
			}
			else if(skillLevel>8 && skillLevel<=14)
			{
				returnValue=10;
			}else
			{
				returnValue=5;
			}
			return returnValue;
		}
		 
		

		/// <summary>
		/// 显示升级后伤害 
		/// </summary>
		/// <param name="damageString">Damage string.</param>
		/// <param name="coolingTimeString">Cooling time string.</param>
		private void ShowUpdateInfo(string damageString,string coolingTimeString)
		{
			// The damage change appears at once and the cooling change 0.7 seconds later, both at
			// the same spot.
			StartCoroutine(InitValueLabel(damageString,0f));
			StartCoroutine(InitValueLabel(coolingTimeString,0.7f));
		}

		/// <summary>
		/// 初始化信息显示label
		/// </summary>
		/// <returns>The value label.</returns>
		/// <param name="showString">Show string.</param>
		/// <param name="delayTime">Delay time.</param>
		IEnumerator InitValueLabel(string showString,float delayTime)
		{
			// Each label is added to labelCollection, so DestroyTheValueLabel can remove it when
			// the panel is shown again.
			yield return new WaitForSeconds(delayTime);
			Object obj = Resources.Load("Prefabs/UI/ValueLabel");
			GameObject labelObj = (GameObject)Instantiate(obj);
			obj = null;

			labelObj.layer = this.gameObject.layer;
			// Parented to the skill panel at a fixed local position, drawn at depth 15 in green.
			labelObj.transform.parent = skillInterface.transform;
			labelObj.transform.localPosition = new Vector3(180f, 30f, 0);
			labelObj.transform.localScale = new Vector3(1, 1, 1);
			labelObj.GetComponent<UIWidget>().depth = 15;
			labelObj.GetComponent<UIWidget>().color = Color.green;


			labelObj.GetComponent<UILabel>().text = showString;
			labelObj.GetComponent<UILabel>().fontSize=20;
			labelCollection.Add(labelObj);
		}

		/// <summary>
		/// 保存技能信息
		/// </summary>
		private void SaveInfo()
		{
			// Replaces the hero's entry that has the same name with currentSkill, appending it
			// even if none was found, then writes the whole user through SaveUserInfo.
			Skill temp=GlobalDataManager.CurrentUser.CurrentHero.Skills.Find (p => p.Name == currentSkill.Name);
			GlobalDataManager.CurrentUser.CurrentHero.Skills.Remove(temp);
			GlobalDataManager.CurrentUser.CurrentHero.Skills.Add(currentSkill);
			GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
		}

		//--------------------界面控制
		/// <summary>
		/// Infaces the show control.
		/// </summary>
		private void InterfaceShowControl()
		{
			// Slides only when the requested state differs from the panel's active flag, so
			// repeated sets do nothing. SlideOutReady is named as the callback on this object for
			// after the slide out.
			if(isShow && skillInterface.activeSelf==false)
			{
				uiManager.InterfaceSlideIn(skillInterface,null,true);
			}
			else if(isShow==false && skillInterface.activeSelf==true)
			{
				uiManager.InterfaceSlideOut(skillInterface,"SlideOutReady",false,this.gameObject);
			}
		}
		
		/// <summary>
		/// Slides the out ready.
		/// </summary>
		private void SlideOutReady()
		{
			// Deactivates the panel and returns it to the world origin for the next slide-in.
			skillInterface.SetActive(false);
			skillInterface.transform.position = new Vector3 (0, 0, 0);
		}

		/// <summary>
		/// Closes the button on click.
		/// </summary>
		/// <param name="button">Button.</param>
		private void CloseButtonOnClick(GameObject button)
		{
			if(button==null)
				return;
			ISShow=false;
		}

		/// <summary>
		/// 没有足够金币时采取的办法
		/// </summary>
		private void NotEnoughCoinMethod()
		{
			JumpToBuyCoinInterface();
			// The tip shows for 1 second under this object's parent, after the purchase interface
			// has been opened.
			GlobalFunctionManager.ShowTips("金币不足 请购买",1f,transform.parent);
		}

		/// <summary>
		/// 跳转到购买金币界面
		/// </summary>
		private void JumpToBuyCoinInterface()
		{
			// The buy-coin interface is created once and cached in buyCoinInterface. An existing
			// child named BuyCoinInterface(Clone) is reused; otherwise the prefab is loaded and
			// placed under this object's parent on the 2dUI layer.
			skillInterface.SetActive(false);
			if (buyCoinInterface == null) {
				Transform temp = transform.FindChild("BuyCoinInterface(Clone)");
				if (temp == null) {
					Object obj = Resources.Load ("Prefabs/UI/BuyCoinInterface");
					buyCoinInterface = (GameObject)Instantiate (obj);
					obj = null;
					buyCoinInterface.layer = LayerMask.NameToLayer ("2dUI");
					buyCoinInterface.transform.parent = transform.parent;
					buyCoinInterface.transform.localScale = new Vector3 (1, 1, 1);
					buyCoinInterface.transform.localPosition = new Vector3 (0, 0, 0);
				}
				else
				{
					buyCoinInterface = temp.gameObject;
				}
			}
			
			BuyCoinInterfaceControl control = buyCoinInterface.transform.GetComponent<BuyCoinInterfaceControl> ();
			control.ISShow = true;

		}

		/// <summary>
		/// 界面升级的时候摧毁上面浮动的label
		/// </summary>
		private void DestroyTheValueLabel()
		{
			if(labelCollection.Count==0)
				return;
			foreach(GameObject go in labelCollection)
			{
				// Entries may already be destroyed, which Unity reports as null, so they are
				// skipped before the list is cleared.
				if(go!=null)
				{
					Destroy(go);
				}
			}
			labelCollection.Clear();
		}

}
