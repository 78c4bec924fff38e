/*
 * Runs an energy bar of up to five units, which refills one unit every 300 seconds while the count
 * is below five and also credits energy earned while the game was closed, using the saved quit
 * time. ShowEnergy draws the count onto the child sprites of energyContainer and records the
 * partly filled sprite in currentEnergySprite and currentEnergyIndex. Each frame, CountDownControl
 * fills that sprite, and SetDisplayPanel decides whether the countdown runs. The count and a quit
 * timestamp are saved every five seconds. MinusEnergy spends units and animates each spent unit as
 * a ball flying along a Bezier path.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIEnergyBarControl : MonoBehaviour
{

	/// <summary>
	/// Seconds needed to regenerate one unit. It is also the divisor used to turn offline seconds
	/// into energy.
	/// </summary>
	public const float countDownTimeSpan = 300f;
	public UIPanel energyPanel;
	public UIImageButton addButton;
	public UILabel displayPanel;
	public GameObject energyContainer;			//体力值显示位置
	
	private UISprite  currentEnergySprite;
	private int currentEnergyIndex;				//最后满值体力值数目

	/// <summary>
	/// Panel position captured at startup. PanelSlideOutReady restores it so that the next slide-in
	/// starts from the same place.
	/// </summary>
	private Vector3 startPos;
	private User currentUser;

	private float totalEnergyCount;				//体力值数目
	public bool isShow = false;					//控制体力值显示
	private bool startToCountDown = false;		//是否开始倒计时
	/// <summary>
	/// Seconds left until the current partial unit fills. For example, a count of 2.4 gives (1 -
	/// 0.4) * 300 = 180.
	/// </summary>
	private float timeSpan;						//倒计时时间间隔
	
	private DateTime quitDateTime;
	
	//控制体力面板 缩进动画
	private Hashtable slideInHT;
	private Hashtable slideOutHT;
	
	private float startUpRealTime;
	
	
	//投掷体力值小球时的数据
	private GameObject energyInterface;
	private GameObject energyEffect;
	private GameObject energyFlyReadyEffect;
	
	/// <summary>
	/// Seconds between sparkle effects on a full sprite.
	/// </summary>
	float timeSpan_Effect = 2f;
	
	/// <summary>
	/// The setter writes through to the user's count, redraws the sprites only while the panel is
	/// active, and then re-evaluates whether the countdown should run.
	/// </summary>
	public float TotalEnergyCount{
		get{
			return totalEnergyCount;
		}
		set{
			totalEnergyCount = value;
			currentUser.EnergyCount = totalEnergyCount;
			if(energyPanel.gameObject.activeSelf)
				ShowEnergy();
			SetDisplayPanel();	
		}
	}
	
	/// <summary>
	/// Setting this to true re-fetches the user, re-enables the add button (which MinusEnergy
	/// disables), redraws the panel and slides it in. Setting it to false slides the panel out, and
	/// PanelSlideOutReady hides it at the end.
	/// </summary>
	public bool ISShow{
		get{
			return isShow;
		}
		set{
			isShow = value;
			
			if(isShow){	
				currentUser = GlobalDataManager.CurrentUser;
				addButton.isEnabled = true;
				energyPanel.gameObject.SetActive(true);
				ShowEnergy();
				SetDisplayPanel();	
				
				
				PanelSlideIn();
			}
			else
				PanelSlideOut();
		}
	}
	
	void Awake(){
		InitControl();
		
		UIEventListener.Get(addButton.gameObject).onClick = AddButtonOnClick;
			
		// OnApplicationQuit also runs every five seconds, so the count and quit time are saved
		// periodically. InitControl computes offline regeneration from that timestamp.
		InvokeRepeating("OnApplicationQuit",0.0f,5f);
		// Re-checks every second whether the countdown should run, picking up count changes made
		// elsewhere.
		InvokeRepeating("SetDisplayPanel",0.0f,1.0f);
	}
	
	private void InitControl(){
		currentUser = GlobalDataManager.CurrentUser;
		
		// The cast drops the fraction, so a count of 3.6 caches as 3.
		totalEnergyCount = (int)currentUser.EnergyCount;
		energyEffect = transform.FindChild("EnergyPanel/EnergyEffect").gameObject;
		energyFlyReadyEffect = transform.FindChild("EnergyPanel/EnergyFlyReadyEffect").gameObject;
		energyFlyReadyEffect.SetActive(false);
		startPos = energyPanel.transform.position;
		timeSpan = countDownTimeSpan;
		
		// Offline credit applies only below five and is elapsed seconds / 300, rounded to two
		// decimals. For example, 450 seconds adds 1.5, so 2.2 becomes 3.7 and timeSpan becomes (1
		// - 0.7) * 300 = 90. The result is capped at 5, and a non-positive elapsed time adds
		// nothing.
		if(currentUser.EnergyCount < 5){
			TimeSpan timespan = System.DateTime.Now - currentUser.QuitTime;
		    if(timespan.TotalSeconds > 0)
		    {
		    	float offlineEnergy = (float)Math.Round(timespan.TotalSeconds/countDownTimeSpan,2);	
				currentUser.EnergyCount += offlineEnergy;
		    	if(currentUser.EnergyCount >= 5){
		    		currentUser.EnergyCount = 5;
		    	}else{
		    		timeSpan = (1 - ((float)currentUser.EnergyCount - (int)currentUser.EnergyCount)) * countDownTimeSpan;
		    	}
		    }
		}
		ShowEnergy();
		SetDisplayPanel();
		
		// Both slides use a point one unit above the panel. MoveFrom brings the panel down from
		// that point to where it rests, and MoveTo carries it up to that point.
		slideInHT = GetSlideInHashtable(iTween.EaseType.easeOutBack,
		                                new Vector3(energyPanel.transform.position.x,
		                                            energyPanel.transform.position.y + 1,
		                                            energyPanel.transform.position.z),
		                                "FixedUpdate");
		slideOutHT = GetSlideInHashtable(iTween.EaseType.easeInBack,
		                                new Vector3(energyPanel.transform.position.x,
		                                            energyPanel.transform.position.y + 1,
		                                            energyPanel.transform.position.z),
		                                "PanelSlideOutReady");
		startUpRealTime = Time.realtimeSinceStartup;
		energyEffect.SetActive(false);
	}
	
	void Update(){
		CountDownControl();
		ShowEnergyEffect();
	}
	
	#region 体力值面板 缩进动画
	private void PanelSlideIn(){
		iTween.MoveFrom(energyPanel.gameObject,slideInHT);
	}
	
	private void PanelSlideOut(){
		iTween.MoveTo(energyPanel.gameObject,slideOutHT);
	}
	
	/// <summary>
	/// iTween calls this at the end of the slide-out. Resetting the position keeps the next
	/// MoveFrom anchored to the original spot.
	/// </summary>
	private void PanelSlideOutReady(){
		energyPanel.gameObject.SetActive(false);
		energyPanel.transform.position = startPos;
	}
	#endregion
	
	#region 投掷体力值小球
	//投掷小球
	private void EnergyFly(GameObject obj){
		// Flies a clone, so the sprite in the bar stays in place. Parenting the clone to the
		// container's parent keeps it out of the container's children.
		GameObject energy = (GameObject)Instantiate(obj);
		energy.transform.parent = energyContainer.transform.parent;
		energy.layer = obj.layer;
		energy.transform.localScale = obj.transform.localScale;
		energy.transform.position = obj.transform.position;
		
		energy.SetActive(true);
		GameObject childEnergy = energy.transform.GetChild(0).gameObject;
		childEnergy.SetActive(true);
		
		EffectHelper.play(childEnergy);
		
		Vector3 endp = new Vector3(-0.1f,-0.75f,0);	
		
		Bezier bezier = new Bezier(energy.transform.position, new Vector3(2f,0.4f,0f),new Vector3(0.0f,0.0f,0.0f),
			endp
			);
		
		// Samples the curve at t = 0.02, 0.04 ... 1.0, giving 50 points. The last point is endp,
		// and t = 0 is skipped because the object already starts there.
		Vector3[] pathArray = new Vector3[50];
		
		for(int i=1;i<=50;i++)
		{
			pathArray.SetValue(bezier.GetPointAtTime((float)(0.02 * i)),i-1);
		}
		// When the path ends, FlyReady receives the clone.
		iTween.MoveTo(energy, GetEnergyMoveHashtable(energy,pathArray,"FlyReady"));
	}
	
	private Hashtable GetEnergyMoveHashtable(GameObject obj,Vector3[] path, string onCompleteMethod){
		Hashtable hashtable = new Hashtable();
		hashtable.Add("easeType", iTween.EaseType.linear);
		hashtable.Add("loopType", iTween.LoopType.none);
		hashtable.Add("speed", 2f);
		hashtable.Add("path", path);
		if(!String.IsNullOrEmpty(onCompleteMethod))
		{
			hashtable.Add("oncomplete", onCompleteMethod);
			hashtable.Add("oncompleteparams", obj);
			hashtable.Add("oncompletetarget", gameObject);
		}
		return hashtable;
	}
	
	/// <summary>
	/// Plays the single shared burst effect where the clone landed, then destroys the clone. If
	/// flights overlap, each one moves the burst to its own landing point.
	/// </summary>
	private void FlyReady(GameObject obj){
		energyFlyReadyEffect.transform.position = obj.transform.position;
		Destroy(obj);
		
		energyFlyReadyEffect.SetActive(true);
		EffectHelper.play(energyFlyReadyEffect);
	}
	
	private Hashtable GetSlideInHashtable(iTween.EaseType easeType,Vector3 toPos,string onCompleteMethod)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("easeType", easeType);
		hashtable.Add("loopType", iTween.LoopType.none);
		hashtable.Add("speed", 1.3f);
		hashtable.Add("time", 1.3f);
		hashtable.Add("position", toPos);
		if(!String.IsNullOrEmpty(onCompleteMethod))
		{
			hashtable.Add("oncomplete", onCompleteMethod);
			hashtable.Add("oncompletetarget", gameObject);
		}
		// The slide keeps running regardless of the time scale.
		hashtable.Add("ignoretimescale", true);
		return hashtable;
	}
	
	private Hashtable GetEnenrgyFlyHashtable(Vector3 toPos,string onCompleteMethod,GameObject obj,string onUpdateMethod){
		Hashtable hashtable = new Hashtable();
		hashtable.Add("easeType", iTween.EaseType.linear);
		hashtable.Add("loopType", iTween.LoopType.none);
		hashtable.Add("speed", 1.3f);
		hashtable.Add("position", toPos);
		if(!String.IsNullOrEmpty(onCompleteMethod))
		{
			hashtable.Add("oncomplete", onCompleteMethod);
			hashtable.Add("oncompleteparams", obj);
			hashtable.Add("oncompletetarget", gameObject);
		}
		if(!String.IsNullOrEmpty(onUpdateMethod))
		{
			hashtable.Add("onupdate", onUpdateMethod);
			hashtable.Add("onupdateparams", obj);
			hashtable.Add("onupdatetarget", gameObject);
		}
		hashtable.Add("ignoretimescale", true);
		return hashtable;
	}
	#endregion 

	#region 体力值倒计时部分
	
	//体力倒计时控制
	private void CountDownControl(){
		if(!startToCountDown)
			return;
			
		// When a cycle finishes, the countdown stops if the bar is full. Otherwise the next
		// 300-second cycle begins.
		if(timeSpan <= 0){
			if(currentUser.EnergyCount >= 5){
				startToCountDown = false;
				SetDisplayPanel();
			}
			timeSpan = countDownTimeSpan;
		}else{
			timeSpan -= Time.deltaTime;
			if(timeSpan <=0 )
				timeSpan = 0;
			
			// Count = whole units + elapsed fraction. For example, 3.x with 120 seconds left gives
			// 3 + 180/300 = 3.6. At zero seconds left it becomes the next whole number, such as
			// 4.0.
			currentUser.EnergyCount = (int)currentUser.EnergyCount + (countDownTimeSpan - timeSpan) / countDownTimeSpan;
			// The count advances even while the panel is hidden. Only the sprites wait for the
			// panel to be active.
			if (energyPanel.gameObject.activeSelf)
			{
				if(timeSpan >= 0 )
					currentEnergySprite.fillAmount  =  (countDownTimeSpan - timeSpan)/countDownTimeSpan ;
				else
					currentEnergySprite.fillAmount  =  1;
				// When the current sprite is full and a slot remains, the next child becomes the
				// filling sprite and starts at 0. When index 4 fills, the count is pinned to 5 and
				// the countdown stops.
				if(currentEnergySprite.fillAmount == 1 && currentEnergyIndex + 1 < 5){
					currentEnergyIndex ++;
					
					currentEnergySprite = energyContainer.transform.GetChild(currentEnergyIndex).GetComponent<UISprite>();
					currentEnergySprite.gameObject.SetActive(true);
					currentEnergySprite.fillAmount = 0;
				}else if(currentEnergyIndex == 4 && currentEnergySprite.fillAmount == 1){	//体力满
					startToCountDown = false; 
					currentUser.EnergyCount = 5;
					timeSpan = countDownTimeSpan;
					SetDisplayPanel();
				}	
			}
			
			// The timer label refreshes every 20 calls, not every frame. For example, 125.7
			// seconds gives minute 2 and second 5, shown as "2:05".
			executeTimes ++;
			if(executeTimes == 20){
				executeTimes = 0;
				second = (int)(timeSpan % 60) ;
			    minute = (int)(timeSpan / 60);
				if(second < 10)
			 		printTime = ":0";
				else
					printTime = ":";
				displayPanel.text = minute + printTime + second;
			}
			
			startUpRealTime = Time.realtimeSinceStartup;
		}	
	}
	
	int second;
	int minute;
	string printTime;
	int executeTimes = 0;
	//显示体力值
	void ShowEnergy(){
		// At five or more, every child except the last is shown full.
		if(currentUser.EnergyCount >= 5){
			for(int i = 0; i < energyContainer.transform.childCount - 1;i++){
				GameObject energySprite = energyContainer.transform.GetChild(i).gameObject;
				energySprite.GetComponent<UISprite>().fillAmount = 1;				
				energySprite.SetActive(true);
			}
		}else{
			// Below five, each whole unit is full, the slot at index (int)count gets the fraction,
			// timeSpan is recomputed, and later slots are hidden. For 2.4, children 0 and 1 are
			// full, child 2 fills to 0.4 with timeSpan 180, and the rest are hidden. For exactly
			// 3.0, child 3 starts at 0 with 300 seconds.
			for(int i = 0; i < energyContainer.transform.childCount; i++){
				if((i + 1) <= currentUser.EnergyCount){		
					GameObject energySprite = energyContainer.transform.GetChild(i).gameObject;
					energySprite.GetComponent<UISprite>().fillAmount = 1;				
					energySprite.SetActive(true);
				}else if((i + 1) > (int)currentUser.EnergyCount && i <= currentUser.EnergyCount){
					float myAmount = (float)currentUser.EnergyCount - (int)currentUser.EnergyCount;
					currentEnergySprite = energyContainer.transform.GetChild(i).GetComponent<UISprite>();
					currentEnergySprite.gameObject.SetActive(true);
					currentEnergySprite.fillAmount = myAmount;
					timeSpan = (1 - myAmount) * countDownTimeSpan;
					
					currentEnergyIndex = i;
					myAmount = 0; 
				}else{
					energyContainer.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}
	
	//体力条正常显示时 随机一个体力值飞出体力池
	void ShowEnergyEffect(){	
		if(!energyPanel.gameObject.activeSelf || currentUser.EnergyCount < 1)	//体力界面不出现或没体力值出现
			return;
			
		// Picks a random slot among the first five. If that slot is not active and full, the timer
		// stays negative and a new slot is tried next frame.
		if(timeSpan_Effect < 0){
			int index =  UnityEngine.Random.Range(0,5);
			GameObject temp = energyContainer.transform.GetChild(index).gameObject;
			if(temp.activeSelf && temp.GetComponent<UISprite>().fillAmount == 1){
				energyEffect.SetActive(true);
				energyEffect.transform.position = temp.transform.position;
				timeSpan_Effect = 2f;
			}
		}else{
			// Hides the effect once it has finished playing.
			if(!EffectHelper.isPlaying(energyEffect))
				energyEffect.SetActive(false);
			timeSpan_Effect -= Time.deltaTime;
		}
	}
	
	//显示体力值
	private void SetDisplayPanel(){
		// Below five no text is set here; the countdown is switched on and CountDownControl writes
		// the timer text.
		if(currentUser.EnergyCount > 99){
			displayPanel.text = "99+";	
			startToCountDown = false;
		}else if(currentUser.EnergyCount >= 5){	//满值
			displayPanel.text = ((int)currentUser.EnergyCount).ToString();
			startToCountDown = false;
		}else{
			startToCountDown = true;
		}
	}

	//更新用户退出时间
	void OnApplicationQuit(){
		GlobalDataManager.hehe = true;
		// Rounds to two decimals, the same precision used for the offline credit.
		currentUser.EnergyCount = System.Math.Round(currentUser.EnergyCount,2);
		currentUser.QuitTime = System.DateTime.Now;
		GlobalFunctionManager.SaveUserInfo(currentUser);
	}
	
	
	//体力购买
	private void AddButtonOnClick(GameObject button){
		if(button == null)
			return;
		
		// The purchase interface is loaded from Resources on the first click and reused
		// afterwards.
		if(energyInterface == null){
			UnityEngine.Object prefab = Resources.Load ("Prefabs/UI/BuyEnergyInterface");
			energyInterface =(GameObject) GameObject.Instantiate(prefab);
			prefab=null;
				
			energyInterface.layer= LayerMask.NameToLayer("2dUI");
			energyInterface.transform.parent = transform.parent;
			energyInterface.transform.localScale = new Vector3(1,1,1);
			energyInterface.transform.localPosition = new Vector3(0,0,0);
			energyInterface.SetActive(true);
		}
		
		energyInterface.GetComponent<BuyEnergyControl>().ISShow = true;
	}
	
	//使用体力值 num为数量 成功返回true 失败返回false
	public bool MinusEnergy(int num){
		// Fractions count against the request, so asking for 2 with 1.8 fails.
		if(num > currentUser.EnergyCount){
			Debug.Log("警告：没有足够的体力值!");
			return false;
		}
		
		Debug.Log(currentUser.EnergyCount);
		Debug.Log(TotalEnergyCount);
		
		addButton.isEnabled = false;
		GlobalDataManager.hehe = true;
		while(num > 0){
			// From 1 to 5, the highest full sprite at (int)count - 1 flies and one whole unit is
			// removed while the fraction is kept, so 3.4 flies child 2 and becomes 2.4. Above 5,
			// the last child flies and the decrement goes through TotalEnergyCount.
			if(currentUser.EnergyCount >= 1 && currentUser.EnergyCount <= 5){
				GameObject energySprite = energyContainer.transform.GetChild((int)currentUser.EnergyCount - 1).gameObject;
				EnergyFly(energySprite);
				
				currentUser.EnergyCount --;
			}else{
				EnergyFly(energyContainer.transform.GetChild(energyContainer.transform.childCount - 1).gameObject);
				
				// Going through the property keeps totalEnergyCount and the user's count in step;
				// the user's live count is spent, not the value cached at startup.
				TotalEnergyCount = (float)currentUser.EnergyCount - 1;
			}
			num --;
			if(num <= 0)
				break;
		}
		// Saves once, after all units have been spent.
		GlobalFunctionManager.SaveUserInfo(currentUser);
		
		Debug.Log("currentUser"+currentUser.EnergyCount);
		// ShowEnergy also recomputes timeSpan from the remaining fraction, and SetDisplayPanel
		// restarts the countdown if the count fell below five.
		if(energyPanel.gameObject.activeSelf)
			ShowEnergy();
		
		
		Debug.Log(currentUser.EnergyCount);
		Debug.Log(TotalEnergyCount);
		SetDisplayPanel();
		return true;
	}
	#endregion
}
