/*
 * Drives a monster's turn in a timed battle. When the UIController flags an enemy attack, the
 * parent object walks toward a point five units left of the target using a named iTween move, and
 * a trigger collision then plays a one-shot attack or hurt clip. When a one-shot clip ends, Update
 * walks the monster home by chaining the iTween callbacks GoBack, backToPos and Finish, which puts
 * it back to standing and restarts the UI timer. Each hurt clip spawns a floating damage label and
 * reports the damage to the UIController. Other code can force a hurt reaction through the static
 * isSuffer flag.
 */
using UnityEngine;
using System.Collections;

public class AMonsterControl : MonoBehaviour
{

	/// <summary>
	/// Member names must match the animation clip names, because playAnimation and
	/// PlayOnceEnterAnimation play clips by the enum's ToString.
	/// </summary>
	enum aniMState{
		stand,
		walk,
		attack01,
		attack02,
		attack03,
		attack04,
		suffer,
		die,
	}

	public static bool isSuffer;
	//敌人攻击延迟
	public float atkDelayed;
	//受击攻击延迟
	public static float suferDelayed=0.4f;
	
	private float BlockTime=2.0f;

	/// <summary>
	/// While true, OnTriggerEnter ignores collisions; a hit or a forced hurt sets it, and Update
	/// clears it once BlockTime has counted down from 2 seconds.
	/// </summary>
	private bool onceBlock=false;

	private float AtkTimeSpan=3.0f;

	private Animation ani;

	private float RotationTime=0.3f;

	private float moveTime=1.0f;

	private bool isForward=true;

	private bool isOrginalPos=true;

	private Vector3 orginalPos;

	private Hashtable ht=new Hashtable();

	public GameObject targetObj;

	private Vector3	targetPos;

	private bool isAtk;

	private aniMState nextState;

	private UIController uiControl=new UIController();
	
	
	// Use this for initialization
	void Start () {
		InitState();	
	}

	void InitState()
	{
		uiControl=UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>();
		// The script sits on a child object; all movement, rotation and animation act on the
		// parent.
		monsterObj=transform.parent.gameObject;
		ani=monsterObj.animation ;
		playAnimation(aniMState.stand,WrapMode.Loop);
		targetPos=new Vector3(targetObj.transform.position.x-5f,targetObj.transform.position.y,targetObj.transform.position.z);
		orginalPos=monsterObj.transform .position ;
	}

	GameObject monsterObj;

	// Update is called once per frame
	void Update () {

		if(uiControl.canEnemyAttack)
		{
			uiControl.canEnemyAttack=false;
			uiControl.startTimer=false;
			AtkTimeSpan=3;
			isAtk=true;
			isForward=true;
			isOrginalPos=false;
			ht=GetHashTableByType(moveTime,targetPos);
			iTween.MoveTo(monsterObj,ht);
			playAnimation(aniMState.walk,WrapMode.Loop);
		}

		// Walk and stand loop, so playback stops only after a Once clip (attack or hurt) ends. If
		// the monster is more than one unit from its starting x, it turns and walks home;
		// otherwise it stands and the UI timer restarts.
		if(ani.isPlaying==false){
			if(Mathf.Abs(monsterObj.transform.position.x-orginalPos.x)>1)
			{
				playAnimation(aniMState.walk,WrapMode.Loop);
				SelfRotation(90f,"GoBack");
			}
			else
			{
				playAnimation(aniMState.stand,WrapMode.Loop);
				uiControl.startTimer=true;
			}
		}
	

		if(BlockTime<0)
		{
			onceBlock=false;
		}else{
			BlockTime-=Time.deltaTime;
		}	


		if(isSuffer)
		{
			onceBlock=true;
			BlockTime=2.0f;
			isSuffer=false;
			Debug.Log("isSuffer原地受击");
			uiControl.canEnemyAttack=false;
			uiControl.startTimer=false;
			Debug.Log ("原地受击");
			nextState=aniMState.suffer;
			Invoke("PlayOnceEnterAnimation",suferDelayed);
		}
	}


	void OnTriggerEnter(Collider other){
		if(onceBlock==false)
		{
			onceBlock=true;
			BlockTime=2.0f;
			uiControl.canEnemyAttack=false;
			uiControl.startTimer=false;
			// If the hero is not attacking, the monster strikes; stopping the tween named go halts
			// its approach where it is.
			if(AHeroControl.heroIsAttack==false)
			{
				Debug.Log("主动攻击");
				nextState=aniMState.attack01;
				iTween.StopByName(monsterObj,"go");
				Invoke("PlayOnceEnterAnimation",atkDelayed);
			}
			else if(isOrginalPos&&AHeroControl.heroIsAttack==true)
			{
				Debug.Log ("原地受击");
				nextState=aniMState.suffer;
				Invoke("PlayOnceEnterAnimation",suferDelayed);
			}
			else
			{
				Debug.Log("运动受击");
				nextState=aniMState.suffer;
				iTween.StopByName(monsterObj,"go");
				Invoke("PlayOnceEnterAnimation",suferDelayed);
			}
		}
	}

	void GoBack()
	{
		transform.localPosition=new Vector3(0,0,-10);
		ht=GetHashTableByType(moveTime,orginalPos);
		ht.Add("oncomplete","backToPos");
		ht.Add("oncompletetarget",gameObject);
		iTween.MoveTo(monsterObj,ht);
	}

	void backToPos(){
		SelfRotation(270f,"Finish");
	}

	void Finish()
	{
		transform.localPosition=new Vector3(0,0,10);
		playAnimation(aniMState.stand,WrapMode.Loop);
		isAtk=false;
		isOrginalPos=true;
		uiControl.startTimer=true;
		Debug.Log("finish");
	}
	
	void SelfRotation(float degreesY,string targetMathf)
	{
		// The rotation is absolute, not relative, and iTween calls the oncomplete method by name
		// on this object, which is how GoBack, backToPos and Finish chain.
		Hashtable ht=GetHashTableByDegrees(degreesY,RotationTime);
		ht.Add("oncomplete",targetMathf);
		ht.Add("oncompletetarget",gameObject);
		iTween.RotateTo(monsterObj,ht);
	}
	
	Hashtable GetHashTableByDegrees(float degreesY,float time)
	{
		Hashtable ht = new Hashtable();
		// Both hashtable builders name their tween go, so iTween.StopByName in OnTriggerEnter can
		// stop moves and turns alike.
		ht.Add("name","go");
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("rotation", new Vector3(0f,degreesY, 0f));
		ht.Add("loopType",iTween.LoopType.none);
		ht.Add("time", time);
		return ht;
	}

	Hashtable GetHashTableByType(float time,Vector3 targetPosition)
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("position", targetPosition);
		ht.Add("loopType",iTween.LoopType.none);
		ht.Add("time", time);
		ht.Add("name","go");
		return ht;
	}

	void playAnimation(aniMState state, WrapMode wrapmode){
		if (ani == null) {
			ani=monsterObj.animation ;
		}
		ani.Play (state.ToString ());
		ani.wrapMode = wrapmode;
	}

	void PlayOnceEnterAnimation()
	{
		ani.Play (nextState.ToString());
		ani.wrapMode = WrapMode.Once;
		if(nextState.ToString().Equals(aniMState.suffer.ToString()))
		{
			FallBlood();
		}
	}

	
	GameObject ValueLabelGameObject;
	
	Object VlaueLabelObj;
	
	void FallBlood()
	{
		// Damage is the sum of worth over all hero properties. For example, 12.5 and 7 give 19.5,
		// so the label shows -19.5 while HurtBlood_Enemy gets the truncated 19.
		float currentValue=0;
		for(int i=0;i<GlobalDataManager.heroProp.Count;i++)
		{
			currentValue+=GlobalDataManager.heroProp[i].worth;
		}

		// The prefab is loaded once and cached; a new label is instantiated for each hit.
		if(VlaueLabelObj==null)
		{
			VlaueLabelObj = Utils.loadObject("Prefabs/UI", "FallBloodLabel");
		}
		ValueLabelGameObject = (GameObject)Instantiate(VlaueLabelObj);	
		ValueLabelGameObject.transform.parent=UICamera.mainCamera.transform.FindChild("UIPanel/ComboEffect").transform;
		ValueLabelGameObject.transform.localScale=new Vector3(1.5f,1.5f,1.5f);
		
		// Projects the monster from the main camera into screen space and then into the UI
		// camera's world, flattening z and lifting the point by 0.2 so the label sits above it.
		Vector3 point=Camera.main.WorldToScreenPoint(monsterObj.transform.position);
		Vector3 targetPoint = UICamera.mainCamera.ScreenToWorldPoint(point);
		targetPoint.z=0;
		targetPoint.y+=0.2f;
		ValueLabelGameObject.transform.position=targetPoint;
		
		ValueLabelGameObject.GetComponent<UILabel>().text="-"+currentValue.ToString();
		
		uiControl.HurtBlood_Enemy=(int)currentValue;
	}
	


	IEnumerator wait()
	{
		yield return new WaitForSeconds(2.5f);
	}

}
