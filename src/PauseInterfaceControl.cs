/*
 * Runs the in-game pause panel. Start finds the panel and its named children, hides the panel,
 * sets the two toggles from the saved settings and attaches click handlers. Assigning ISShow
 * slides the panel in or out through the parent's AllUIManager and names the method for that
 * manager to run when the slide ends: PauseInterfaceReadyCalaute freezes time, and SlideOutReady
 * hides the panel. Continue restores time and the game state. Restart and Home trim the shared
 * entered-scene list and load another scene asynchronously.
 */
using UnityEngine;

public class PauseInterfaceControl : MonoBehaviour {

	private GameObject pauseInterface;
	private UIToggle voiceToggle;
	private UIToggle musicToggle;
	private AudioManager audioManager;
	
	/// <summary>
	/// The ISShow setter always calls InterfaceShowControl, so assign the property rather than this
	/// field when the panel should move.
	/// </summary>
	private bool isShow = false;
	
	public bool ISShow {
		get {
			return isShow;
		}
		set {
			isShow = value;
			InterfaceShowControl();
			if(isShow){
			}
		}
	}
	private AllUIManager uiManager;
	private UIEnergyBarControl energyBar;
	void Start () 
	{
	    // Start needs this hierarchy: an AudioManager on the main camera, an AllUIManager on the
	    // parent, and a "PauseInterface" child with the named buttons and toggles. A missing child
	    // throws when its gameObject or component is read.
	    audioManager = Camera.main.transform.GetComponent<AudioManager>();
		uiManager = transform.parent.GetComponent<AllUIManager>();
		pauseInterface = transform.FindChild("PauseInterface").gameObject;
		// The panel starts inactive, so the first ISShow = true passes the activeSelf check in
		// InterfaceShowControl and slides it in.
		pauseInterface.SetActive(false);
		voiceToggle = pauseInterface.transform.FindChild("VoiceToggle").GetComponent<UIToggle>();
		musicToggle = pauseInterface.transform.FindChild("MusicToggle").GetComponent<UIToggle>();
		
		voiceToggle.value = GlobalDataManager.gameSetting.voiceSwitch ;
		musicToggle.value = GlobalDataManager.gameSetting.musicSwitch ;
		
		UIImageButton RestartButton = pauseInterface.transform.FindChild("RestartButton").GetComponent<UIImageButton>();
		UIEventListener.Get(RestartButton.gameObject).onClick = new UIEventListener.VoidDelegate(RestartTheGame);
		
		UIImageButton ContinueButton = pauseInterface.transform.FindChild("ContinueButton").GetComponent<UIImageButton>();
		UIEventListener.Get(ContinueButton.gameObject).onClick = new UIEventListener.VoidDelegate(ContinueTheGame);
		
		UIImageButton HomeButton = pauseInterface.transform.FindChild("HomeButton").GetComponent<UIImageButton>();
		UIEventListener.Get(HomeButton.gameObject).onClick = new UIEventListener.VoidDelegate(ReturnToMainMenu);
		
		// Plain assignment replaces any onClick delegate that was already set on these objects.
		UIEventListener.Get(musicToggle.gameObject).onClick = musicButtonOnClick;
		UIEventListener.Get(voiceToggle.gameObject).onClick = vioceButtonOnClick;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void musicButtonOnClick(GameObject button)
	{
		if(button == null)
		{
			return ;
		}
		
		// When music is switched on, the background track is selected through MusicName. When it
		// is switched off, only that track is stopped.
		GlobalDataManager.gameSetting.musicSwitch = musicToggle.value;
	    if(GlobalDataManager.gameSetting.musicSwitch)
		{
		    audioManager.MusicName = AudioManager.eMusicName.BgMusic;
		}else{
			audioManager.stopSound(AudioManager.eMusicName.BgMusic);
		}
		
		Debug.Log("musicToggle.value:"+musicToggle.value);
	}
	
	private void vioceButtonOnClick(GameObject button)
	{
		if(button == null)
		{
			return ;
		}
		
		GlobalDataManager.gameSetting.voiceSwitch = voiceToggle.value;
		
		// Only UIPlaySound components under the UI camera when the click happens are changed. A
		// volume of 0 mutes them and 1 restores full volume.
		UIPlaySound[] uIPlaySounds = UICamera.mainCamera.GetComponentsInChildren<UIPlaySound>();
		if(!GlobalDataManager.gameSetting.voiceSwitch)
		{
			foreach(var uIPlaySound in uIPlaySounds)
			{
				uIPlaySound.volume = 0.0f;
			}
		}else{
			foreach(var uIPlaySound in uIPlaySounds)
			{
				uIPlaySound.volume = 1.0f;
			}
		}
		
		Debug.Log("voiceToggle.value:"+voiceToggle.value);
	}
	
	private void PauseInterfaceReadyCalaute()
	{
		// Time stays frozen until ContinueTheGame or RestartTheGame sets timeScale back to 1.
		Time.timeScale=0;
		print ("onCompleteMethod:Time.timeScale = 0");
	}
	
	private void RestartTheGame(GameObject button)
	{
		
		if(button == null)
		{
			return ;
		}
		
		Debug.Log("Restart The Game!");
		GlobalDataManager.isComefromNormal = true;
		
		GlobalDataManager.isMCShowOpenLevel = true;
		// The last entry is popped from EnterSceneList. An empty list makes the index -1, which
		// throws.
		GlobalDataManager.EnterSceneList.RemoveAt(GlobalDataManager.EnterSceneList.Count - 1);
		Application.LoadLevelAsync("MapCersorship");
		// The pause left timeScale at 0, so it is reset after the load starts.
		Time.timeScale = 1.0f;
	}
	
	private void ContinueTheGame(GameObject button)
	{	
		if(button == null)
		{
			return ;
		}
		
		Time.timeScale=1.0f;
		// Setting ISShow to false starts the slide-out. After that the global pause flag is
		// cleared and the UI manager returns to Gaming.
		ISShow = false;
		GlobalDataManager.g_isPause = false;
		UICamera.mainCamera.transform.GetComponentInChildren<AllUIManager>().CurrentGameState = AllUIManager.GameState.Gaming;
	}
	
	private void RestartingTheGame()
	{
		Debug.Log("RestartingTheGame");
		energyBar.ISShow = false;
		uiManager.CurrentGameState = AllUIManager.GameState.Gaming;
		
		this.gameObject.SetActive(false);
		
		GlobalDataManager.gCurCensorshipId = GlobalDataManager.gNormalCurCensorshipId;
		
	    GlobalDataManager.ChangeSceneName = "BattleScene2";
		
		// A loading-scene object is spawned from a prefab and marked as a non-super restart before
		// Utils.loadScene runs.
		Object loadSceneT = Utils.loadObject("Prefabs/Effects", "LoadingScene");
        GameObject loadSceneG = ((GameObject)Instantiate(loadSceneT));
        loadSceneG.GetComponent<LoadingSceneController>().isSuperScene = false;
		loadSceneG.GetComponent<LoadingSceneController>().isRestart = true;
		Utils.loadScene();
		
		Time.timeScale = 1;
	}
	
	private void ReturnToMainMenu(GameObject button)
	{
		if(button == null)
		{
			return ;
		}
		
		MapPathControl.isFinishMove = false ;
		
        GlobalDataManager.isOpenNewLevel = false ;
		
		GlobalDataManager.isComefromNormal = false;
		// Two entries are popped. With four entries, indexes 2 and 3 go. Fewer than two entries
		// makes RemoveRange throw.
		GlobalDataManager.EnterSceneList.RemoveRange(GlobalDataManager.EnterSceneList.Count - 2, 2);
		Application.LoadLevelAsync("ModeSelection");
	}
	
	private void InterfaceShowControl()
	{
		// The activeSelf checks turn a repeated value into a no-op. For example, setting true
		// while the panel is already active starts no second slide.
		if(isShow && !pauseInterface.activeSelf)
		{
			uiManager.InterfaceSlideIn(pauseInterface, "PauseInterfaceReadyCalaute", false, this.gameObject);
		}else if(!isShow && pauseInterface.activeSelf)
		{
			uiManager.InterfaceSlideOut(pauseInterface, "SlideOutReady", false, this.gameObject);
		}
	}
	
	private void InterfaceSlideInReady()
	{
	}
	
	private void SlideOutReady()
	{
		// After hiding, the panel is moved back to the world origin.
		pauseInterface.SetActive(false);
		pauseInterface.transform.position = new Vector3(0.0f,0.0f,0.0f);;
	}
}
