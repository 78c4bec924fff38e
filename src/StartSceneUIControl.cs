/*
 * Drives the start menu. Awake sends first-time players to the GameStory scene and wires the five
 * buttons. Start loads or creates the saved user, updates the daily sign-in streak and shows an
 * attendance popup, and may grant a free lottery draw. Update keeps the start button hidden while
 * settings are open or a scene change is pending, and toggles the quit dialog on the Android back
 * key. Starting the game shows a loading view and loads ModeSelection after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class StartSceneUIControl : MonoBehaviour {
	//开始游戏按钮
	public UIImageButton startGameButton;
	//设置按钮
	public UIImageButton settingButton;
	//分享按钮
	public UIImageButton shareButton;
	//反馈按钮
	public UIImageButton feedbackButton;
	//退出游戏按钮
	public UIImageButton quitButton;

	//设置界面
	SettingInterfaceSwitch settingInterface;
	//退出界面
	QuitInterfaceControl quitControl;

	//分享界面
	GameObject shareInterface;
	//反馈界面
	GameObject feedbackInterface;

	/// <summary>
	/// Set once the start button is clicked; it keeps Update from showing the start button again.
	/// </summary>
	private bool beginToChangeScene = false;

	private Vector3 currentInterfacePos=new Vector3(0,0,0);

	// Use this for initialization
	void Start () {
		Debug.Log("注释新手");
		GlobalDataManager.EnterSceneList.Add("StartScene");

		settingInterface = UICamera.mainCamera.transform.FindChild ("UIPanel/SettingInterface").GetComponent<SettingInterfaceSwitch> ();
		quitControl=UICamera.mainCamera.transform.FindChild("UIPanel/QuitInterface").GetComponent<QuitInterfaceControl>();
		// Must run before the lottery check below, which reads CurrentUser.
		GetUserInfo ();

		// days counts calendar dates, so 23:00 to 01:00 is one day and a skipped date breaks the
		// run even under 48 hours.
		int days = (System.DateTime.Now.Date - GlobalDataManager.gameSetting.lastSignInTime.Date).Days;

		//一天内连续登入
		if (days <= 1) {
			// Here days is 1: the streak grows by one and wraps after 7, so a streak of 7 becomes
			// 1 on the next day. A days value of 0 or less changes nothing and shows no popup.
			if (days >= 1) {
				GlobalDataManager.gameSetting.ContinuousSignInCount++;
				if (GlobalDataManager.gameSetting.ContinuousSignInCount > 7) {
					GlobalDataManager.gameSetting.ContinuousSignInCount = 1;
				}
				//更新登入时间
				GlobalDataManager.gameSetting.lastSignInTime = System.DateTime.Now;
				Object tmp = Resources.Load ("prefabs/UI/DailyAttendance");
				GameObject obj = (GameObject)(Instantiate (tmp));
				obj.transform.parent = UICamera.mainCamera.transform.FindChild ("UIPanel");
				obj.transform.localScale = new Vector3 (1, 1, 1);

				tmp = null;
				DailyAttendanceControl daily = obj.GetComponent<DailyAttendanceControl> ();
				daily.ContinuousLandingCount = GlobalDataManager.gameSetting.ContinuousSignInCount;
			}
		}
		//未登入超过一天
		else if (days > 1) {
			// A gap of two or more dates restarts the streak at 1 and still shows the attendance
			// popup.
			GlobalDataManager.gameSetting.ContinuousSignInCount=1;
			GlobalDataManager.gameSetting.lastSignInTime = System.DateTime.Now;
			Object tmp = Resources.Load ("prefabs/UI/DailyAttendance");
			GameObject obj = (GameObject)(Instantiate (tmp));
			obj.transform.parent = UICamera.mainCamera.transform.FindChild ("UIPanel");
			obj.transform.localScale = new Vector3 (1, 1, 1);
			
			tmp = null;
			DailyAttendanceControl daily = obj.GetComponent<DailyAttendanceControl> ();
			daily.ContinuousLandingCount = GlobalDataManager.gameSetting.ContinuousSignInCount;
		}


		// Any new calendar date refills a used-up free lottery draw to 1 and sets
		// GlobalDataManager.hehe.
		if (days >= 1 && GlobalDataManager.CurrentUser.FreeLotteryTimes==0) {
			GlobalDataManager.hehe=true;
				GlobalDataManager.CurrentUser.FreeLotteryTimes=1;
		}
	}
	

	void Awake()
	{
		// LoadLevel does not end this method, so the buttons below are still wired.
		if (GlobalDataManager.gameSetting.isFirstPlay == true) {
			Debug.Log("GameStory");
			Application.LoadLevel ("GameStory");
		}


		UIEventListener.Get (startGameButton.gameObject).onClick = StartTheGameButtonOnClick;
		UIEventListener.Get (settingButton.gameObject).onClick = SettingButtonOnClick;
		UIEventListener.Get (shareButton.gameObject).onClick = ShareButtonOnClick;
		UIEventListener.Get (feedbackButton.gameObject).onClick = FeedbackButtonOnClick;
		UIEventListener.Get (quitButton.gameObject).onClick = QuitApplication;
	}


	/// <summary>
	/// 当前用户信息
	/// </summary>
	void GetUserInfo()
	{
		// An empty or missing saved string means a new user, who is created and saved under the
		// same key at once.
		string currentUserInfo = GlobalFunctionManager.getLocalDataByKey("CurrentUser");
		if (!string.IsNullOrEmpty(currentUserInfo))
		{
			GlobalDataManager.CurrentUser = GlobalFunctionManager.GetCurrentUserInfo(currentUserInfo);
		}
		else
		{
			
			GlobalDataManager.CurrentUser = GlobalFunctionManager.CreateNewUser();
			string newUserInfoString = GlobalFunctionManager.SaveUserInfoToString(GlobalDataManager.CurrentUser);
			Debug.Log(newUserInfoString);
			GlobalFunctionManager.saveLocalData("CurrentUser", newUserInfoString);
		}
	}



	
	void Update () {
		SystemKeyListener ();
		// The start button comes back once the settings interface closes, since
		// SettingButtonOnClick hid it.
		if (startGameButton.gameObject.activeSelf == false && settingInterface.IsShow == false && beginToChangeScene == false) {
			startGameButton.gameObject.SetActive(true);
		}
		else if(beginToChangeScene==true){
			startGameButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 移动平台退出按钮
	/// </summary>
	void SystemKeyListener()
	{
		// The back key toggles the quit dialog on Android only.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			if(quitControl.ISShow)
			{
				quitControl.ISShow=false;	
			}
			else
			{
				quitControl.ISShow = true;	
			}
		}

	}

	/// <summary>
	/// 开始游戏按钮
	/// </summary>
	void StartTheGameButtonOnClick(GameObject button)
	{
		if (button == null)
			return;

		// Disables the other buttons so no interface opens during the 1.5 second wait before
		// loading.
		beginToChangeScene = true;
		settingButton.isEnabled = false;
		shareButton.isEnabled = false;
		feedbackButton.isEnabled = false;
		
		startGameButton.gameObject.SetActive (false);

		transform.FindChild ("Loading").GetComponent<LoadingControl> ().IsShow = true;
		StartCoroutine (WaitToChangeScene (1.5f));
	}

	IEnumerator WaitToChangeScene(float time)
	{
		yield return new WaitForSeconds (time);
		// Adds the scene to EnterSceneList before starting the asynchronous load.
		GlobalDataManager.EnterSceneList.Add("ModeSelection");
		Application.LoadLevelAsync ("ModeSelection");
	}

	/// <summary>
	/// 设置按钮
	/// </summary>
	void SettingButtonOnClick(GameObject button)
	{
		if (button == null)
			return;
		settingInterface.IsShow=true;
		startGameButton.gameObject.SetActive (false);
	}

	/// <summary>
	/// reserve
	/// </summary>
	void ShareButtonOnClick(GameObject button)
	{
		if (button == null)
			return;
	}

	/// <summary>
	/// reserve
	/// </summary>
	void FeedbackButtonOnClick(GameObject button)
	{
		if (button == null)
			return;
	}

	/// <summary>
	/// 退出按钮
	/// </summary>
	void QuitApplication(GameObject button)
	{
		if (button == null)
			return;
		quitControl.ISShow = true;
	}

}
