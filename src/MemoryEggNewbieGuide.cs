/*
 * Runs a scripted tutorial for the egg memory game in two alternating phases, chosen by isSHOW. In
 * the showing phase, Update makes the hero play an attack and then clones an egg. The egg is
 * passed through a chain of iTween callbacks (completeToTarget1, 2, 3) that animate the player's
 * arm carrying it away, three eggs per round. In the selecting phase, a step machine in Update
 * moves a pointing finger over three buttons and reveals an egg in each. ClickNext and ClickP
 * switch between the phases, and isWait pauses Update's phase logic while a switch is pending.
 * Meanwhile two tip labels and a sprite flash on a shared 0.5 second timer.
 */
using UnityEngine;
using System.Collections;

public class MemoryEggNewbieGuide : MonoBehaviour {

	public UISprite GoMemoryEgg = new UISprite();
	public  Animation heroAnimation;
	public UILabel countLabel = new UILabel();
	public Animation palyerAnimation;
	public GameObject target1;
	public GameObject target2;
	public GameObject m_arm;
	public GameObject armBone;
	public GameObject ShowEggPanel;
	public GameObject SelEggPanelChild;
	public GameObject ShowEggPanelChild;
	public GameObject jt;
	public GameObject fingerObj;
	public GameObject EggPrefab;
	/// <summary>
	/// count is the 1-based number of the egg being shown. It names both the child cloned from
	/// EggPrefab and the clone, and it is reset to 1 after three eggs.
	/// </summary>
	private int count = 1;
	private UILabel TipsLabel = new UILabel();
	private UILabel TipsLabel2 = new UILabel();
	/// <summary>
	/// color and color2 hold the colour each flashing label switches to next. Update swaps them
	/// with the label's current colour, so a label alternates between two colours.
	/// </summary>
	private Color color = new Color (1, 1, 0, 1);
	private Color color2 = new Color (1, 1, 0, 1);
	private Color aColor = new Color (1, 1, 1, 1);
	private Color aColor2 = new Color (1, 1, 1, 1);

	/// <summary>
	/// True from the start of the hero's attack until completeToTarget2 runs, so only one egg is in
	/// flight at a time.
	/// </summary>
	private bool isTrafromEgg = false;

	private UILabel ShowCountLabel = new UILabel();

	private float labelFlashTime = 0.5f;

	private bool isOneFlash = true;
	private bool isSHOW = true;

	public GameObject firstStep;
	public GameObject SecondStep;
	public GameObject thirdStep;
	/// <summary>
	/// step drives the selecting phase: 1, 2 and 3 start a hint on the matching button, and 0 waits
	/// out timespan before moving on to nextStep.
	/// </summary>
	private int step = 1;
	private float timespan = 2f;
	private float baseTimespan = 2f;
	private float z;

	private int nextStep;
	/// <summary>
	/// While true, Update still flashes the labels but skips both phases, so a pending Invoke of
	/// ClickNext or ClickP completes the switch without the state machine running meanwhile.
	/// </summary>
	private bool isWait;

	public GameObject Step1;
	public GameObject Step2;
	public GameObject Step3;

	/// <summary>
	/// Runs once. It caches the tip labels, their starting colours and the finger's parent depth,
	/// and starts the looping bob of jt.
	/// </summary>
	void Start () {
		// Falls back to the child named "Hero" when no animation was assigned.
		if(heroAnimation == null){
			heroAnimation = this.transform.FindChild("Hero").GetComponent<Animation>();
		}
		heroAnimation.Play("stand");
		heroAnimation.wrapMode = WrapMode.Loop;
		heroAnimation["stand"].speed = 0.5f;

		palyerAnimation.Play("stand");
		palyerAnimation.wrapMode = WrapMode.Loop;
		palyerAnimation["stand"].speed = 0.5f;
		target2.transform.position = armBone.transform.position;

		TipsLabel = this.transform.FindChild("AllLabel/Tips1").GetComponent<UILabel>();
		TipsLabel2 = this.transform.FindChild("AllLabel/Tips2").GetComponent<UILabel>();
		ShowCountLabel = this.transform.FindChild("AllLabel/ShowCount").GetComponent<UILabel>();

		z = fingerObj.transform.parent.position.z;

		// aColor and aColor2 keep each label's original colour, so ClickNext and ClickP can restore
		// the label that stops flashing.
		aColor = TipsLabel.GetComponent<UIWidget>().color;
		aColor2 = TipsLabel2.GetComponent<UIWidget>().color;

		// jt bobs 0.05 units up and back every 0.5 s without end, since GetHashTableByType uses a
		// ping-pong loop.
		iTween.MoveTo (jt, GetHashTableByType (0.5f, new Vector3 (jt.transform.position.x, jt.transform.position.y + 0.05f, jt.transform.position.z)));
	}
	
	void Update () {
		// The flash timer runs before the isWait check, so the labels and the sprite keep flashing
		// during the pauses between phases.
		labelFlashTime -= Time.deltaTime;
		if (labelFlashTime < 0) {
			//重置颜色闪变
			labelFlashTime = 0.5f;
			// Only the label chosen by isOneFlash flashes; the other keeps whatever colour
			// ClickNext or ClickP gave it.
			if (isOneFlash) {
				Color currentColor = TipsLabel.GetComponent<UIWidget> ().color;
				TipsLabel.GetComponent<UIWidget> ().color = color;
				color = currentColor;
			} else {
				Color currentColor = TipsLabel2.GetComponent<UIWidget> ().color;
				TipsLabel2.GetComponent<UIWidget> ().color = color2;
				color2 = currentColor;
			}

			// GoMemoryEgg选择背景图片
			if (GoMemoryEgg.spriteName == "ui_wfzd_an") {
				GoMemoryEgg.spriteName = "ui_wfzd_an3";
			} else {
				GoMemoryEgg.spriteName = "ui_wfzd_an";
			}
		}

		if (isWait) {
			return;
		}
		// iTween 位移蛋
		if (isSHOW) {
			//如果没有操作蛋
			if (isTrafromEgg ==false) {
					// Once count passes 3, three eggs have been shown, so the round ends and
					// ClickNext opens the selecting phase 1 s later.
					if(count > 3){
						count = 1;
						isWait = true;
						Invoke("ClickNext", 1f);
						return;
					}
					isTrafromEgg = true;
					heroAnimation.Play("attack05");
					heroAnimation.wrapMode = WrapMode.Once;
				//如果操作蛋,等待播放完成动作
			}else{
				// After cloning, the hero loops "stand", so isPlaying stays true and no second egg
				// is cloned until completeToTarget2 clears isTrafromEgg.
				if(!heroAnimation.isPlaying){
					heroAnimation.Play("stand");
					heroAnimation.wrapMode = WrapMode.Loop;
					heroAnimation["stand"].speed = 0.5f;
					//移动,复制物体
					GameObject currentEgg = EggPrefab.transform.FindChild(count+"").gameObject;
					GameObject copyEgg = (GameObject)Instantiate(currentEgg);
					copyEgg.transform.parent = EggPrefab.transform;
					copyEgg.transform.localPosition = new Vector3(0,0,0);
					copyEgg.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
					copyEgg.name = count+"";
					copyEgg.SetActive(true);
					// 动画移动
					iTween.MoveTo(copyEgg, GetMoveHashTable(0.2f, target1, "completeToTarget1",copyEgg));
				}
			}
		}else{
			// 提示移动
			switch (step) {
			case 0:
				// Runs between hints: after timespan (2 s) the fingers are hidden, and before
				// returning to step 1 the three revealed eggs are hidden too, so the cycle starts
				// empty.
				if(timespan > 0){
					timespan -= Time.deltaTime;
				}else{
					firstStep.transform.FindChild("Finger").gameObject.SetActive(false);
					SecondStep.transform.FindChild("Finger").gameObject.SetActive(false);
					thirdStep.transform.FindChild("Finger").gameObject.SetActive(false);
					if(nextStep == 1){
						Step1.transform.FindChild("Egg").gameObject.SetActive(false);
						Step2.transform.FindChild("Egg").gameObject.SetActive(false);
						Step3.transform.FindChild("Egg").gameObject.SetActive(false);
					}
					step = nextStep;
				}
				break;
			case 1:
				step = 0;
				nextStep = 2;
				timespan = baseTimespan;
				fingerObj = firstStep.transform.FindChild("Finger/Finger").gameObject;
				firstStep.transform.FindChild("Finger").gameObject.SetActive(true);
				// The finger tween is added only if the object has no iTween yet, because the
				// ping-pong tween loops forever and a second one would stack on it.
				if(fingerObj.GetComponent<iTween>() == null){
					iTween.MoveTo (fingerObj, GetHashTableByType (0.5f, new Vector3 (fingerObj.transform.position.x-0.2f, fingerObj.transform.position.y+0.2f, fingerObj.transform.position.z)));
				}
				// The egg appears 1 s after the finger, while step 0 is still counting down.
				Invoke("ShowEggInbtn1", 1f);
				break;
			case 2:
				step = 0;
				nextStep = 3;
				timespan = baseTimespan;
				fingerObj = SecondStep.transform.FindChild("Finger/Finger").gameObject;
				SecondStep.transform.FindChild("Finger").gameObject.SetActive(true);
				if(fingerObj.GetComponent<iTween>() == null){
					iTween.MoveTo (fingerObj, GetHashTableByType (0.5f, new Vector3 (fingerObj.transform.position.x-0.2f, fingerObj.transform.position.y+0.2f, fingerObj.transform.position.z)));
				}
				Invoke("ShowEggInbtn2", 1f);
				break;
			case 3:
				step = 0;
				nextStep = 1;
				timespan = baseTimespan;
				fingerObj = thirdStep.transform.FindChild("Finger/Finger").gameObject;
				thirdStep.transform.FindChild("Finger").gameObject.SetActive(true);
				if(fingerObj.GetComponent<iTween>() == null){
					iTween.MoveTo (fingerObj, GetHashTableByType (0.5f, new Vector3 (fingerObj.transform.position.x-0.2f, fingerObj.transform.position.y+0.2f, fingerObj.transform.position.z)));
				}
				Invoke("ShowEggInbtn3", 1f);
				break;
			default:
				break;
			}

		}
	}

	void ShowEggInbtn1(){
		Step1.transform.FindChild("Egg").gameObject.SetActive(true);
	}

	void ShowEggInbtn2(){
		Step2.transform.FindChild("Egg").gameObject.SetActive(true);
	}

	/// <summary>
	/// Revealing the third egg ends the hint cycle: Update is paused, and the showing phase resumes
	/// 1 s later through ClickP.
	/// </summary>
	void ShowEggInbtn3(){
		Step3.transform.FindChild("Egg").gameObject.SetActive(true);
		isWait = true;
		Invoke ("ClickP", 1f);
	}

	//蛋动画位置恢复
	private Hashtable GetHashTableByType(float time ,Vector3 position ){
		Hashtable args = new Hashtable();
		args.Add("easeType",iTween.EaseType.linear);
		args.Add("position",position);
		args.Add("loopType",iTween.LoopType.pingPong);
		args.Add("time",time);
		return args;
	}

	//移动参数
	private Hashtable GetMoveHashTable(float time ,GameObject targetObject ,string methfStr,GameObject eggObj){
		// 动画方式
		Hashtable args = new Hashtable();
		args.Add("easeType",iTween.EaseType.linear);
		args.Add("position",targetObject.transform.position);
		args.Add("loopType",iTween.LoopType.none);
		args.Add("time",time);
		args.Add("oncomplete",methfStr);
		args.Add("oncompletetarget",this.gameObject);
		args.Add("oncompleteparams",eggObj);
		return args;
	}

	/// <summary>
	/// First link of the hand-off. It enlarges the egg to 0.7, shows the arm and displays the egg
	/// number. It adds one to ShowCountLabel, treating empty text as 0 (empty gives "1", "2" gives
	/// "3"), then moves armBone over 1 s with completeToTarget2 next.
	/// </summary>
	private void completeToTarget1(GameObject eggObj){
		eggObj.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		palyerAnimation.Play("right");
		palyerAnimation.wrapMode = WrapMode.Once;
		m_arm.SetActive(true);
		// 主人拿着蛋到t1位置
		countLabel.text = count +"";
		count ++;
		if (ShowCountLabel.text.Equals(string.Empty)) {
			ShowCountLabel.text = "0";
		}
		ShowCountLabel.text = (int.Parse(ShowCountLabel.text.Trim()) + 1) + "";
		Hashtable args = GetMoveHashTable(1f, target1, "completeToTarget2", eggObj);
		iTween.MoveTo(armBone, args);
		armBone.transform.FindChild("player_model_0001_tongs").GetComponent<Animation>().Play("open");
	}
	
	/// <summary>
	/// Second link. It reparents the egg, shrunk back to 0.1, into the tongs' EggContainer so it
	/// moves with the arm, plays "clamp", and sends the arm to target2 in 0.2 s. Clearing
	/// isTrafromEgg here lets Update start the next egg.
	/// </summary>
	private void completeToTarget2(GameObject eggObj){
		// 播放放入容器动画
		isTrafromEgg = false;
		countLabel.text = string.Empty;
		eggObj.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		eggObj.transform.parent = armBone.transform.FindChild("player_model_0001_tongs/EggContainer");
		eggObj.transform.localPosition = new Vector3(0,0,0);
		armBone.transform.FindChild("player_model_0001_tongs").GetComponent<Animation>().Play("clamp");
		Hashtable args = GetMoveHashTable(0.2f, target2, "completeToTarget3", eggObj);
		iTween.MoveTo(armBone, args);
	}
	
	/// <summary>
	/// Last link: returns the player to its looping stand pose, hides the arm and destroys the
	/// carried egg.
	/// </summary>
	private void completeToTarget3(GameObject eggObj){
		palyerAnimation.Play("stand");
		palyerAnimation.wrapMode = WrapMode.Loop;
		palyerAnimation["stand"].speed = 0.5f;
		m_arm.SetActive(false);
		DestroyImmediate(eggObj);
	}
	
	
	
	
	/// <summary>
	/// Ignores a null button; otherwise it shows ShowEggPanel and deactivates this whole tutorial
	/// object.
	/// </summary>
	private void ClickGoto(GameObject button){
		if ( button == null) {
			return;
		}
		// 打开游戏主页面
		ShowEggPanel.SetActive(true);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Switches to the showing phase: Tips1 turns green and flashes with yellow, and Tips2 gets its
	/// saved colour back. Setting step 0, nextStep 1 and timespan 0 makes the next selecting phase
	/// hide the old hints at once and restart at the first button.
	/// </summary>
	private void ClickP(){
		isWait = false;
		float r = 0;
		float b = 0;
		TipsLabel.GetComponent<UIWidget> ().color = new Color (r, 1, b, 1);
		TipsLabel2.GetComponent<UIWidget> ().color = aColor2;
		color = new Color (1, 1, b, 1);
		color2 = new Color (1, 1, b, 1);
		isOneFlash = true;
		isSHOW = true;
		SelEggPanelChild.SetActive(false);
		ShowEggPanelChild.SetActive(true);
		step = 0;
		nextStep = 1;
		timespan = 0;
		jt.SetActive (true);
	}

	/// <summary>
	/// Switches to the selecting phase, mirroring ClickP: Tips2 turns green and flashes, and Tips1
	/// is restored. The jt marker is hidden, and the selection panel replaces the showing panel.
	/// </summary>
	private void ClickNext(){
		isWait = false;
		float r = 0;
		float b = 0;
		TipsLabel.GetComponent<UIWidget> ().color = aColor;
		TipsLabel2.GetComponent<UIWidget> ().color = new Color (r, 1, b, 1);
		color = new Color (1, 1, b, 1);
		color2 = new Color (1, 1, b, 1);
		isOneFlash = false;
		jt.SetActive (false);
		isSHOW = false;
		SelEggPanelChild.SetActive(true);
		ShowEggPanelChild.SetActive(false);
	}
	
}
