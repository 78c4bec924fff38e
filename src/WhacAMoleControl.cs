/*
 * Runs the whack-a-mole minigame once its guide has been dismissed. Setting IsNewGuide to false
 * shows the holes and labels. Update then counts down 3, 2, 1 and plays a round of TimsSpan
 * seconds, spawning a monster in a free hole every b_ShowMoleTime seconds, or the hero once
 * ShowHeroTime has run out. ClickHoleBtn swings the hammer, adds each monster hit to curCount, and
 * stuns the player for 3 seconds when the hero is hit. When time runs out, gameover shows win or
 * fail. One second later win or fail resets the tagged Hero and Monster models and destroys this
 * object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 打地鼠控制
/// </summary>
public class WhacAMoleControl : MonoBehaviour {
	
	public GameObject AllMoleObj;
	private GameObject holeContainer;

	public GameObject chuizi;
	[HideInInspector]
	public float TimsSpan = 60;
	public float b_ShowMoleTime = 1;//显示地鼠时间
	private float showMoleTime = 1;

	/// <summary>
	/// While this is true, ClickHoleBtn ignores clicks; Update clears it after yunTime (3 s) and
	/// restores yunTime.
	/// </summary>
	private bool isSelfYUN = false;//是否被自己打到

	private float yunTime = 3;//眩晕时间

	private float ShowHeroTime = 0;//显示自己

	private float MinShowHeroTime = 3;//显示自己最少时间
	private float MaxShowHeroTime = 8;//显示自己最大时间

	/// <summary>
	/// World positions, and with them the facings set in win and fail, that the Hero and Monster
	/// tagged models are put back to.
	/// </summary>
	private Vector3 heroPosition = new Vector3(-12.5f , -14f , -10);//远古勇士模型初始坐标
	private Vector3 monsterPosition = new Vector3(13.8f , -14f , -10);//怪物模型初始坐标

	private float countDown = 4;
	private UILabel timeCountDown = new UILabel();

	private float labelFlashTime = 0.5f;
	private UILabel TipsLabel = new UILabel();
	private Color color = new Color(1.0f , 1.0f , 0f);

	private UILabel timeSpanCountDown = new UILabel();

	private UILabel CountLabel = new UILabel();

	public int targetCount = 10;


	private bool isNewGuide = true;

	/// <summary>
	/// The setter calls changeScene on every assignment, so either value shows the holes and round
	/// labels; the guide assigns false to start the game.
	/// </summary>
	public bool IsNewGuide{
		get{return isNewGuide;}
		set{
			isNewGuide = value;
			changeScene();
		}
	}

	private bool isGameOver = false;
	private int curCount = 0;

	// Use this for initialization
	void Start () {
		curCount = 0;
		// The round length is fixed to 20 s here, replacing the 60 s field default.
		TimsSpan = 20;
		showMoleTime = b_ShowMoleTime;
		holeContainer = transform.FindChild("HolePostion").gameObject;

		timeCountDown = transform.FindChild("AllLabel/countDown").GetComponent <UILabel>();

		TipsLabel = transform.FindChild("AllLabel/Tips").GetComponent <UILabel>();

		timeSpanCountDown = transform.FindChild("AllLabel/TimeSpan/Value").GetComponent <UILabel>();

		CountLabel = transform.FindChild("AllLabel/Target/Count").GetComponent <UILabel>();

		timeSpanCountDown.text = string.Empty + (int)TimsSpan;

		transform.FindChild("AllLabel/Target/Value").GetComponent <UILabel>().text = targetCount + string.Empty;

		// First hero delay, drawn the same way as after each hero spawn in Update.
		ShowHeroTime = Utils.random(3 , 9);
	}
	
	// Update is called once per frame
	void Update () {

		if(!isNewGuide){//false表示打完新手引导

			if(isGameOver){
				return;
			}

			// countDown starts at 4 and the label shows its integer part, so it reads 3, 2, 1. The
			// round starts once the value is 1 or less.
			if(countDown > 1){
				countDown -= Time.deltaTime;

				timeCountDown.text = (int)countDown + string.Empty;
			}else{
				if(!(timeCountDown.text.Equals(string.Empty))){
					timeCountDown.text = string.Empty;
				}
				if(TimsSpan > 0){
					TimsSpan -= Time.deltaTime;
					timeSpanCountDown.text = string.Empty + (int)TimsSpan;
					// ShowHeroTime only ticks while waiting for the next spawn. With
					// b_ShowMoleTime 1 and ShowHeroTime 5, spawns come about once a second. The
					// first spawn after ShowHeroTime drops below 0, roughly the fifth or sixth, is
					// the hero instead of a monster.
					if(showMoleTime > 0){
						showMoleTime -= Time.deltaTime;
						ShowHeroTime -= Time.deltaTime;
					}else{
						if(ShowHeroTime < 0){
							showMoleTime = b_ShowMoleTime;
							ShowHeroTime = Utils.random(3 , 9);
							showHero();
						}else{
							showMoleTime = b_ShowMoleTime;
							showMonster();
						}
					}

					if(isSelfYUN){
						yunTime -= Time.deltaTime;

						if(yunTime < 0){
							isSelfYUN = false;
							yunTime = 3;
						}
					}
				}else{
					// isGameOver is set first, so later frames return at the top of Update and
					// gameover runs once.
					isGameOver = true;
					gameover();
					Debug.Log("gameover");
				}
			}
		}
	}

	/// <summary>
	/// 改变显示
	/// </summary>
	void changeScene(){
		holeContainer.SetActive(true);
		TipsLabel.gameObject.SetActive(false);
		timeCountDown.gameObject.SetActive(true);

		transform.FindChild("AllLabel/TimeSpan").gameObject.SetActive(true);
		transform.FindChild("AllLabel/Target").gameObject.SetActive(true);
	}

	/// <summary>
	/// iTween arguments for one linear rotation that then calls the method named methfStr on this
	/// object, so that method must be on a component of this GameObject.
	/// </summary>
	System.Collections.Hashtable GetMoveHashTable(float time , Vector3 rotateP , string methfStr){
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		
		hash.Add("easeType",iTween.EaseType.linear);
		hash.Add("rotation",rotateP);
		hash.Add("loopType",iTween.LoopType.none);
		hash.Add("time",time);
		hash.Add("oncomplete" , methfStr);
		hash.Add("oncompletetarget" , gameObject);
		
		return hash;
	}

	void finishChuiZi(){
		chuizi.SetActive(false);
	}

	void gameover(){

		// Hides every child except AllLabel, and inside AllLabel every label except Calcute, which
		// holds the result.
		for(int i = 0 ; i < transform.childCount ; i++){
			if(transform.GetChild(i).name.Equals("AllLabel")){
				for(int j = 0 ; j < transform.GetChild(i).childCount ; j++){
					if(!(transform.GetChild(i).GetChild(j).name.Equals("Calcute"))){
						transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
					}
				}
			}else{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		// Calcute grows in from 1.5 times its size over 1 s.
		iTween.ScaleFrom(transform.FindChild("AllLabel/Calcute").gameObject , new Vector3(1.5f , 1.5f , 1.5f) , 1);
		UICamera.mainCamera.transform.FindChild("UIPanel/ProhibitInterface").gameObject.SetActive(false);
		// Reaching targetCount exactly counts as a win.
		if(curCount >= targetCount){
			transform.FindChild("AllLabel/Calcute/win").gameObject.SetActive(true);
			transform.FindChild("AllLabel/Calcute/Firework").gameObject.SetActive(true);

			// The result stays visible for 1 s before win or fail tears the minigame down.
			Invoke("win" , 1);
		}else{
			transform.FindChild("AllLabel/Calcute/fail").gameObject.SetActive(true);

			Invoke("fail" , 1);
		}
	}

	void win(){
		Debug.Log("打败敌人");
		// win and fail differ only in the string given to FinishMinPlayControl. Both need objects
		// tagged Monster and Hero carrying PKMonsterControl and PKHeroControl.
		GameObject obj = Utils.loadObject("Prefabs/Effects" , "FinishMinPlay") as GameObject; 
		GameObject efSkillObj = Instantiate(obj) as GameObject;
		efSkillObj.GetComponent <FinishMinPlayControl>().methfString = "win";

		PKMonsterControl t_monster = GameObject.FindGameObjectWithTag("Monster").GetComponent <PKMonsterControl>();
		PKHeroControl t_hero = GameObject.FindGameObjectWithTag("Hero").GetComponent <PKHeroControl>();

		t_hero.transform.position = heroPosition;
		t_monster.transform.position = monsterPosition;

		t_monster.transform.eulerAngles = new Vector3(0 , 230f , 0);
		t_hero.transform.eulerAngles = new Vector3(0 , 130f , 0);

		t_hero.animation.Play("stand");
		t_monster.animation.Play("stand");

		// Destroying this object ends the minigame along with its labels and holes.
		Destroy(gameObject);
	}

	void fail(){
		Debug.Log("被敌人打败");
		GameObject obj = Utils.loadObject("Prefabs/Effects" , "FinishMinPlay") as GameObject; 
		GameObject efSkillObj = Instantiate(obj) as GameObject;
		efSkillObj.GetComponent <FinishMinPlayControl>().methfString = "fail";

		PKMonsterControl t_monster = GameObject.FindGameObjectWithTag("Monster").GetComponent <PKMonsterControl>();
		PKHeroControl t_hero = GameObject.FindGameObjectWithTag("Hero").GetComponent <PKHeroControl>();
		
		t_hero.transform.position = heroPosition;
		t_monster.transform.position = monsterPosition;


		t_monster.transform.eulerAngles = new Vector3(0 , 230f , 0);
		t_hero.transform.eulerAngles = new Vector3(0 , 130f , 0);

		t_hero.animation.Play("stand");
		t_monster.animation.Play("stand");

		Destroy(gameObject);
	}
	/// <summary>
	/// 点击洞穴
	/// </summary>
	/// <param name="button">Button.</param>
	void ClickHoleBtn(GameObject button){
		// Clicks do nothing while the player is stunned.
		if(button == null || isSelfYUN){

			return;
		}

		chuizi.SetActive(true);
		
		chuizi.transform.localEulerAngles = new Vector3(0 , 0 , 28f);
		// The hammer appears at an offset of 98, 24 from the hole and rotates from 28 to 68
		// degrees over 0.1 s; finishChuiZi hides it afterwards.
		chuizi.transform.localPosition = new Vector3((button.transform.parent.localPosition.x) + 98 ,
		                                             (button.transform.parent.localPosition.y) + 24  , -200);//位置矫正
		
		iTween.RotateTo(chuizi , GetMoveHashTable(0.1f , new Vector3(0 , 0 , 68f), "finishChuiZi"));

		// An empty hole holds only its holeButton, so more than one child means something has
		// popped up in it.
		if(button.transform.parent.childCount > 1){
			Debug.Log("win");
			for(int i = 0 ; i < button.transform.parent.childCount ; i++){
				Transform target = button.transform.parent.GetChild(i);
				if(!target.name.Equals("holeButton")){

					// Hero(Clone) is the name Instantiate gives copies made in showHero. An
					// already active OX child marks a hero that was hit, so each hero stuns the
					// player only once.
					if(target.name.Equals("Hero(Clone)")){
						if(!(target.FindChild("OX").gameObject.activeSelf)){
							target.GetComponent <TimerKiller>().TimeElapse = 1.2f;
							target.FindChild("OX").gameObject.SetActive(true);
							
							isSelfYUN = true;
						}
					}else{

						// A monster whose XY effect is already playing has been scored, so each
						// monster adds to curCount at most once.
						if(!EffectHelper.isPlaying(target.FindChild("XY").gameObject)){
							EffectHelper.play(target.FindChild("XY").gameObject);
							target.GetComponent <TimerKiller>().TimeElapse = 1.2f;
							
							curCount ++;
							
							CountLabel.text = curCount + string.Empty;
						}else{
							Debug.Log("false");
						}
					}
				}
			}
		}else{
			Debug.Log("false");
		}
	}
	/// <summary>
	/// 显示主人
	/// </summary>
	void showHero(){
		// Holes are children of HolePostion named 1 to 13, and the pick is clamped into that
		// range.
		int radomInt = Utils.random(1 , 13);
		if(radomInt <= 0){radomInt = 1;}
		if(radomInt >= 13){radomInt = 13;}

		GameObject HeroObj = AllMoleObj.transform.FindChild("Hero").gameObject;

		GameObject t_hero = (GameObject)Instantiate(HeroObj);

		// If the chosen hole is occupied, the copy is dropped and another hole is tried by calling
		// again; otherwise the copy is parented into the hole.
		if(holeContainer.transform.FindChild(radomInt + string.Empty).childCount > 1){
			Destroy(t_hero);
			showHero();
			return;
		}
		else{
			t_hero.transform.parent = holeContainer.transform.FindChild(radomInt + string.Empty);
		}
		
		t_hero.SetActive(true);
		
		t_hero.transform.localPosition = new Vector3(0 , 0 , -20);
		t_hero.transform.localScale = new Vector3(190 , 190 , 190);
	}
	/// <summary>
	/// 显示敌人
	/// </summary>
	void showMonster(){
		int radomInt = Utils.random(1 , 13);
		if(radomInt <= 0){radomInt = 1;}
		if(radomInt >= 13){radomInt = 13;}

		// The monster type is picked from the children of Group1, named by monsterIndex.
		int monsterIndex = Utils.random(1 , 5);
		GameObject MonsterObj = AllMoleObj.transform.FindChild("Group1/" + monsterIndex).gameObject;

		GameObject t_monster = (GameObject)Instantiate(MonsterObj);
		
		if(holeContainer.transform.FindChild(radomInt + string.Empty).childCount > 1){
			Destroy(t_monster);
			showMonster();
			return;
		}
		else{
			t_monster.transform.parent = holeContainer.transform.FindChild(radomInt + string.Empty);
		}
		
		t_monster.SetActive(true);
		
		t_monster.transform.localPosition = new Vector3(0 , 0 , -20);
		t_monster.transform.localScale = new Vector3(1 , 1 , 1);
	}
}
