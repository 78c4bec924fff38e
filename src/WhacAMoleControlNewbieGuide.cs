/*
 * Loops a two-part whack-a-mole tutorial until the player presses its button. Update runs a step
 * machine. Steps 1 to 4 show a monster, point at it, swing its hammer and show the right mark.
 * Steps 5 to 8 do the same with the hero and show the wrong mark. Step 0 waits invokeTime and then
 * jumps to nextstep. Step -1 waits for the hammer tween to call monsterchuizi or herochuizi. Step
 * -2 counts the stun down on the hero hammer's label. ClickBtn hands over to WhacAMoleControl by
 * setting IsNewGuide to false.
 */
using UnityEngine;
using System.Collections;

public class WhacAMoleControlNewbieGuide : MonoBehaviour {

	public GameObject monster;
	public GameObject monsterFinger;
	public GameObject monsterChuizi;

	public GameObject hero;
	public GameObject heroFinger;
	public GameObject heroChuizi;

	public GameObject right;
	public GameObject wrong;

	/// <summary>
	/// step starts at 0, so the guide first waits invokeTime (1 s) and then enters step 1.
	/// </summary>
	private int step;//当前步骤

	private float labelFlashTime = 0.2f;
	private UILabel TipsLabel = new UILabel();
	private Color color = new Color(1.0f , 1.0f , 0f);

	public UISprite imageButton = new UISprite();
	private string spriteName = "ui_wfzd_an3";

	private float b_InvokeTime = 2;//两步之间的切换时间
	private float invokeTime = 1;

	private int nextstep = 1;//下一步

	private float countDownHero = 4;
	// Use this for initialization
	void Start () {
		TipsLabel = transform.parent.FindChild("AllLabel/Tips").GetComponent <UILabel>();

		GameObject fingerMonster = monsterFinger.transform.FindChild("Finger").gameObject;

		GameObject fingerHero = heroFinger.transform.FindChild("Finger").gameObject;

		iTween.MoveTo(fingerMonster , 
		              GetHashTableByType(0.2f , new Vector3((fingerMonster.transform.position.x) ,(fingerMonster.transform.position.y) + 0.05f , (fingerMonster.transform.position.z))));

		iTween.MoveTo(fingerHero , 
		              GetHashTableByType(0.2f , new Vector3((fingerHero.transform.position.x) ,(fingerHero.transform.position.y) + 0.05f , (fingerHero.transform.position.z))));
	}

	// Update is called once per frame
	void Update () {

		// Every 0.2 s the tip color and imageButton's sprite are swapped with the stored ones, so
		// both flash.
		labelFlashTime -= Time.deltaTime;
		if(labelFlashTime < 0){
			labelFlashTime = 0.2f;
			
			Color t_c = TipsLabel.GetComponent <UIWidget>().color;
			
			TipsLabel.GetComponent <UIWidget>().color = color;
			
			color = t_c;

			string t_spriteName = imageButton.spriteName;

			imageButton.spriteName = spriteName;

			spriteName = t_spriteName;
		}

		switch(step){
			case -2:
				// countDownHero starts at 4, so the label reads 3, 2, 1. Once it drops below 1 the
				// effect and hammer are cleared and the guide goes to step 8.
				if(countDownHero < 1){
					countDownHero = 4;
					step = nextstep;
					
					heroChuizi.transform.FindChild("Value").GetComponent <UILabel>().text = string.Empty;
					
					EffectHelper.stop(hero.transform.parent.FindChild("XY").gameObject);
					heroChuizi.SetActive(false);
				}else{
					countDownHero -= Time.deltaTime;
					
					heroChuizi.transform.FindChild("Value").GetComponent <UILabel>().text = (int)countDownHero + string.Empty;
				}
				break;
			case -1:
				break;
			case 0:
				// When the wait ends, invokeTime is refilled to b_InvokeTime (2 s). Neither step 3
				// nor monsterchuizi sets invokeTime, so this 2 s is the wait before step 4.
				if(invokeTime < 0){
					invokeTime = b_InvokeTime;

				    step = nextstep;
				}else{
					invokeTime -= Time.deltaTime;
				}
				break;
			case 1://显示怪物
				step = 0;
				nextstep = 2;
				invokeTime = 1;
				hero.transform.FindChild("OX").gameObject.SetActive(false);
				monster.SetActive(true);
				break;
			case 2://移动手指至部署的怪物切换为点击
				step = 0;
				nextstep = 3;
				invokeTime = 0.5f;
				monsterFinger.SetActive(true);
				break;
			case 3://显示点击动画，然后手指消失，隐掉怪物，显示正确
				// -1 halts the machine until monsterchuizi, called when the hammer tween ends,
				// sets step back to 0.
				step = -1;
				nextstep = 4;
				monsterFinger.SetActive(false);
				showchuizi(monsterChuizi , "monsterchuizi");
				break;
			case 4://隐藏正确，显示部署在相同位置的另一类型怪物
				step = 0;
				nextstep = 5;
				invokeTime = 0.5f;
				right.SetActive(false);
				monster.SetActive(false);
				break;
			case 5://显示自己
				step = 0;
				nextstep = 6;
				invokeTime = 1;
				hero.SetActive(true);
				break;
			case 6://移动手指至部署的怪物切换为点击
				step = 0;
				nextstep = 7;
				invokeTime = 0.5f;
				heroFinger.SetActive(true);
				break;
			case 7://显示点击动画，然后手指消失，显示错误
				step = -1;
				nextstep = 8;
				heroFinger.SetActive(false);
				showchuizi(heroChuizi , "herochuizi");
				
				break;
			case 8://隐藏错误
				step = 0;
				nextstep = 1;
				invokeTime = 0.5f;
				wrong.SetActive(false);
				hero.SetActive(false);
				break;
		}
	}


	void ClickBtn(GameObject button){
		if(button == null){
			return;
		}

		// Sets IsNewGuide on the parent's WhacAMoleControl, which shows the game and lets its
		// Update start the countdown; deactivating this object stops the tutorial.
		transform.parent.GetComponent <WhacAMoleControl>().IsNewGuide = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// finishChuiZi names the callback, monsterchuizi or herochuizi, that iTween calls on this
	/// object after the 0.1 s swing from 28 to 68 degrees.
	/// </summary>
	void showchuizi(GameObject chuizi , string finishChuiZi){
		chuizi.SetActive(true);
		
		chuizi.transform.localEulerAngles = new Vector3(0 , 0 , 28f);

		iTween.RotateTo(chuizi , GetMoveHashTable(0.1f , new Vector3(0 , 0 , 68f), finishChuiZi));
	}

	void monsterchuizi(){
		step = 0;
		EffectHelper.play(monster.transform.FindChild("XY").gameObject);
		monsterChuizi.SetActive(false);
		// The right mark appears 0.5 s after the hit, and the 2 s wait in step 0 then leads to
		// step 4, which hides it.
		Invoke("invokeRight" , 0.5f);
	}

	void invokeRight(){
		right.SetActive(true);
	}

	void invokeWrong(){
		wrong.SetActive(true);
	}

	/// <summary>
	/// -2 starts the stun countdown. OX is shown on the hero, the XY effect plays beside it, and
	/// the wrong mark follows 0.5 s later.
	/// </summary>
	void herochuizi(){

		step = -2;

		hero.transform.FindChild("OX").gameObject.SetActive(true);
		EffectHelper.play(hero.transform.parent.FindChild("XY").gameObject);
		Invoke("invokeWrong" , 0.5f);
	}

	/// <summary>
	/// Linear pingpong move used to bob the fingers 0.05 up and down every 0.2 s.
	/// </summary>
	System.Collections.Hashtable GetHashTableByType(float time , Vector3 position){
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		
		hash.Add("easeType",iTween.EaseType.linear);
		hash.Add("position",position);
		hash.Add("loopType",iTween.LoopType.pingPong);
		hash.Add("time",time);
		
		return hash;
	}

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
}
