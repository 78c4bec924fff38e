/*
 * Runs the settings panel: its buttons switch between the settings page and a producer-info page,
 * toggle background music and button sounds, replay the story or tutorial scenes, and open the
 * quit prompt. Awake caches the camera's AudioManager and the shared AllUIManager and wires the
 * handlers; Start then copies the saved music and sound switches into the toggles and records the
 * panel's position. IsShow slides the panel in or out, and closing it saves
 * GlobalDataManager.gameSetting locally.
 */
using UnityEngine;

public class SettingInterfaceSwitch : MonoBehaviour {

	public GameObject settingInterface;

	public UIImageButton settingButton;
	public UIImageButton producerButton;
	public UIImageButton closeButton;
	public UIImageButton quitButton;
	public UIToggle musicButton;
	public UIImageButton newerTrainButton;
	public UIImageButton playTitlesButton;
	public UIImageButton shareButton;
	public UIToggle vioceButton;

	public GameObject producerInfoSprete;

	private Vector3 currentInterfacePos;

	private bool isShow;

	public bool IsShow {
		get {
			return isShow;
		}
		set {
			isShow = value;
			InterfaceShowControl ();
		}
	}

	/// <summary>
	/// Both start as plain instances and are replaced in Awake, before any handler can run.
	/// </summary>
	private AllUIManager uiManager = new AllUIManager();
	private AudioManager audioManager = new AudioManager();

	// Use this for initialization
	void Start () {

		musicButton.value = GlobalDataManager.gameSetting.musicSwitch;
		vioceButton.value = GlobalDataManager.gameSetting.voiceSwitch;
		// Recorded once here; InterfaceSlideOutReady moves the panel back to this position after
		// each slide-out.
		currentInterfacePos = settingInterface.transform.position;
	}

	void Awake()
	{
		audioManager = Camera.main.transform.GetComponent<AudioManager>();
		uiManager = AllUIManager.getInstance ();
		UIEventListener.Get (settingButton.gameObject).onClick = SetButtonOnClick;
		UIEventListener.Get (producerButton.gameObject).onClick = ProducerButtonOnClick;
		UIEventListener.Get (closeButton.gameObject).onClick = CloseButtonOnClick;

		UIEventListener.Get (playTitlesButton.gameObject).onClick = playTitlesButtonOnClick;

		UIEventListener.Get (newerTrainButton.gameObject).onClick = ReplayNewerTrainButtonOnClick;

		UIEventListener.Get (quitButton.gameObject).onClick = QuitButton;

		UIEventListener.Get (musicButton.gameObject).onClick = musicButtonOnClick;
		UIEventListener.Get (vioceButton.gameObject).onClick = vioceButtonOnClick;
	}

	
	// Update is called once per frame
	void Update () {
	
	}

	private void playTitlesButtonOnClick(GameObject button)
	{
		if (button == null)
		{
			return;
		}
		Application.LoadLevel ("GameStory");
	}

	private void musicButtonOnClick(GameObject button)
	{
		if (button == null)
		{
			return;
		}
		Debug.Log ("Music");
		// The setting is only held in memory here; it is written to storage when the panel is
		// closed.
		GlobalDataManager.gameSetting.musicSwitch = musicButton.value;
		if (GlobalDataManager.gameSetting.musicSwitch == true)
		{
			audioManager.MusicName = AudioManager.eMusicName.BgMusic;
		}
		else
		{
			audioManager.stopSound (AudioManager.eMusicName.BgMusic);
		}
	}

	private void vioceButtonOnClick(GameObject button)
	{
		if (button == null)
		{
			return;
		}
		GlobalDataManager.gameSetting.voiceSwitch = vioceButton.value;

		
		// Every UIPlaySound under the UI camera is set to volume 0 when sounds are switched off
		// and 1 when on.
		UIPlaySound[] childs = UICamera.mainCamera.GetComponentsInChildren<UIPlaySound>();
		if (GlobalDataManager.gameSetting.voiceSwitch == false)
		{			
			foreach (UIPlaySound voiceButton in childs)
			{				
				voiceButton.volume = 0f;
			}
		}
		else
		{
			foreach (UIPlaySound voiceButton in childs)
			{				
				voiceButton.volume = 1f;
			}
		}
	}

	private void SetButtonOnClick(GameObject button)
	{
		if (button == null)
		{
			return;
		}

		musicButton.gameObject.SetActive (true);
		newerTrainButton.gameObject.SetActive (true);        
		playTitlesButton.gameObject.SetActive (true);
		quitButton.gameObject.SetActive (true);
		vioceButton.gameObject.SetActive (true);
		producerInfoSprete.SetActive (false);
	}

	private void ProducerButtonOnClick(GameObject button)
	{
		if (button == null)
		{
			return;
		}

		// The settings page and the producer page share the panel: each handler shows its own
		// controls and hides the other's.
		musicButton.gameObject.SetActive (false);
		newerTrainButton.gameObject.SetActive (false);
		playTitlesButton.gameObject.SetActive (false);
		vioceButton.gameObject.SetActive (false);
		quitButton.gameObject.SetActive (false);

		producerInfoSprete.SetActive (true);
	}

	private void CloseButtonOnClick(GameObject button)
	{
		if (button == null)
		{
			return;
		}
		IsShow = false;

		// Close is the only handler here that persists gameSetting, serialising it and saving it
		// under GameSettting.Name.
		string saveContent = GlobalFunctionManager.gamesettingToString (GlobalDataManager.gameSetting);
		GlobalFunctionManager.saveLocalData (GameSettting.Name,saveContent);
	}

	private void InterfaceShowControl() {

		if (isShow == true && settingInterface.activeSelf == false) {
			// The producer page hides the quit button and InterfaceSlideOutReady doesn't restore
			// it, so it is switched back on at each slide-in.
			quitButton.gameObject.SetActive(true);
			uiManager.InterfaceSlideIn(settingInterface, string.Empty, true);
		}
		else if (isShow == false && settingInterface.activeSelf == true) {
			uiManager.InterfaceSlideOut(settingInterface, "InterfaceSlideOutReady", false, this.gameObject);
		}
	}

	/// <summary>
	/// Resets the page to the settings controls, then casts obj to GameObject to deactivate it and
	/// move it back to currentInterfacePos.
	/// </summary>
	private void InterfaceSlideOutReady (Object obj) {
		musicButton.gameObject.SetActive (true);
		newerTrainButton.gameObject.SetActive (true);
		playTitlesButton.gameObject.SetActive (true);
		vioceButton.gameObject.SetActive (true);
		producerInfoSprete.SetActive(false);
		((GameObject)obj).SetActive (false);
		((GameObject)obj).transform.position = currentInterfacePos;
	}

	private void ReplayNewerTrainButtonOnClick(GameObject button)
	{
		// The tutorial flag is set in memory before ModeSelection loads; nothing here saves it.
		GlobalDataManager.gameSetting.isTutorial = true;
		Application.LoadLevel ("ModeSelection");
	}

	private void QuitButton(GameObject button)
	{
		// Finds the quit prompt by path under the UI camera and slides it in through its ISShow
		// setter.
		QuitInterfaceControl control = UICamera.mainCamera.transform.FindChild ("UIPanel/QuitInterface").GetComponent<QuitInterfaceControl> ();
		control.ISShow = true;

	}
}
