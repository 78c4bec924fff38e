/*
 * Drives a scripted tutorial battle as a numbered sequence of steps. Setting Step runs changeStep,
 * which swaps the speaker icons, dialogue text and action buttons for that step. Steps advance
 * through ContinueButton, delayed Invoke callbacks and the bomb, tornado and skill handlers, while
 * Update turns a mouse click at steps 9 and 13 into a catch aimed by the locator bone. After step
 * 14, ContinueButton leaves for ModeSelection; when the static isLast flag is set, Start resumes
 * at step 15 instead, which leads to the skill attack, the win panel, and either saving the
 * finished tutorial or replaying it.
 */
using UnityEngine;

public class UICensorshipNewbieControl : MonoBehaviour
{
    /// <summary>
    /// Dialogue lines keyed to steps: label1 to label3 go with steps 1 to 3, label4 to label7 with
    /// steps 5 to 8, and label10 to label13 with steps 10 to 12 and 14; steps 4, 9, 13 and 16 set
    /// no new dialogue text.
    /// </summary>
    string label1 = "火星鱼，彩蛋交出来！不然一招挂了你！";
    string label2 = "小样，口气不小哦，我有点怕怕呢！哇咔咔！有本事过来拿吧！";
    string label3 = "虾兄，少跟他废话，赶紧抓点价值高的宝贝，抓到宝贝我才有能量啊！";
    string label4 = "汗，虾兄，你咋这么拙呢？第一钩就抓到大石头！";
    string label5 = "额，没事，炸掉它！";
    string label6 = "大石头障碍没了，赶紧抓个彩蛋！";
    string label7 = "好嘞！";
    string label10 = "这彩蛋的能量太不给力了！虾哥再抓个珍珠吧，但有个毒海贝挡着呢，先开个“龙卷风”吹走它！";
    string label11 = "好嘞！";
    string label12 = "毒海贝清除了，虾哥，给点力抓珍珠，这可是能量最高的好宝贝啊！";
    string label13 = "纳尼？抓到珍珠也才这么点伤害？难道是哥等级太低，打出伤害不够？哥现在就去升级！鸟人等着受死吧！";

    public UILabel dialogLabel = new UILabel();
    public UILabel playerDialogLabel = new UILabel();

    public GameObject bombBtn;
    public GameObject ljfBtn;
    public GameObject skillBtn;

    public GameObject heroIcon;
    public GameObject monsterIcon;
    public GameObject playerIcon;

    public GameObject ClickObj;

    private PlayerController playerControl;
    private GameObject locaterMod;
    /// <summary>
    /// Current tutorial step, starting at 1 to match the text Start shows. Update writes -1 or -2
    /// straight into this field to mark a catch in progress, which bypasses changeStep and keeps a
    /// second click from relaunching the catch.
    /// </summary>
    int step = 1;

    /// <summary>
    /// Static, so the value persists across scene loads; when true, Start jumps straight to step
    /// 15, and skillBtnEvent clears it again.
    /// </summary>
    public static bool isLast = false;

    /// <summary>
    /// Assigning through Step is what runs changeStep, so it both stores the number and rebuilds
    /// the UI; writing the step field directly does neither.
    /// </summary>
    public int Step {
        get {return step;}
        set {  step=value;  changeStep(step); }
    }

    Vector3 oldPlayerPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Replaced in Start by the TimerEnable on the parent of the player's speech label; steps 6, 8
    /// and 11 set its TimeSpan to 3 before showing that bubble.
    /// </summary>
    TimerEnable timeEnable = new TimerEnable();

    void Start()
    {
        dialogLabel.text = label1;
        // Sets the global pause flag when the tutorial starts; nothing in this class clears it.
        GlobalDataManager.g_isPause = true;
        playerControl = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        // Its x position and rotation aim each scripted catch in steps 4, 9 and 13.
        locaterMod = GameObject.Find("locator_mod/Bone01");
        
        timeEnable = playerDialogLabel.transform.parent.GetComponent<TimerEnable>();
        oldPlayerPosition = playerControl.transform.position;
        if(isLast)
        {
            Step = 15;
        }
    }

    void Update()
    {
        // Any left click hides the click prompt; only steps 9 and 13 also start a catch, with the
        // locator tilted to 310 or 50 degrees on x respectively.
        if (Input.GetMouseButtonDown(0))
        {
            ClickObj.SetActive(false);
            if (step == 9)
            {
                // Leaving 9 first stops later clicks from repeating this branch; hadCatch is
                // cleared here, unlike in the step 4 catch.
                step = -1;
                // Moves the player horizontally under the locator bone, keeping its own y and z,
                // so the catch starts from the bone's x position.
                playerControl.transform.position = new Vector3(locaterMod.transform.position.x, playerControl.transform.position.y, playerControl.transform.position.z);

                locaterMod.transform.localEulerAngles = new Vector3(310, 90, 90);
                
                playerControl.currentState = PlayerController.playerState.catching;
                playerControl.m_arm.SetActive(true);
                playerControl.rotationBone.transform.rotation = locaterMod.transform.rotation;
                playerControl.isNewbieguide = true;
                playerControl.hadCatch = false;
                heroIcon.transform.parent.gameObject.SetActive(false);
            }

            // Same catch setup as step 9, marked with -2 and tilted to 50 degrees instead of 310.
            if (step == 13)
            {
                step = -2;
                playerControl.transform.position = new Vector3(locaterMod.transform.position.x, playerControl.transform.position.y, playerControl.transform.position.z);

                locaterMod.transform.localEulerAngles = new Vector3(50, 90, 90);
                
                playerControl.currentState = PlayerController.playerState.catching;
                playerControl.m_arm.SetActive(true);
                playerControl.rotationBone.transform.rotation = locaterMod.transform.rotation;
                playerControl.isNewbieguide = true;
                playerControl.hadCatch = false;
                heroIcon.transform.parent.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Applies the UI for one step. Dialogue steps show exactly one of playerIcon, monsterIcon and
    /// heroIcon and set dialogLabel, while steps that hand control to the player hide the icons'
    /// parent panel and enable an action button or the click prompt. Values with no case, such as 0
    /// or 17, change nothing.
    /// </summary>
    private void changeStep(int t_step)
    {
        switch(t_step)
        {
            case -1:
                break;
            case -2:
                break;
            case 1:
                playerIcon.SetActive(true);
                heroIcon.SetActive(false);
                monsterIcon.SetActive(false);
                dialogLabel.text = label1;
				break;
            case 2:
                playerIcon.SetActive(false);
                monsterIcon.SetActive(true);
                heroIcon.SetActive(false);
                dialogLabel.text = label2;
                break;
            case 3:
                playerIcon.SetActive(false);
                monsterIcon.SetActive(false);
                heroIcon.SetActive(true);
                dialogLabel.text = label3;
                break;
            // Launches the first catch without waiting for a click, using the same placement as
            // Update with a 325 degree tilt.
            case 4:
                playerControl.transform.position = new Vector3(locaterMod.transform.position.x, playerControl.transform.position.y, playerControl.transform.position.z);

				locaterMod.transform.localEulerAngles = new Vector3(325, 90, 90);

				playerControl.currentState = PlayerController.playerState.catching;
				playerControl.m_arm.SetActive(true);
				playerControl.rotationBone.transform.rotation = locaterMod.transform.rotation;
				playerControl.isNewbieguide = true;
				heroIcon.transform.parent.gameObject.SetActive(false);
                break;
            case 5:
                heroIcon.transform.parent.gameObject.SetActive(true);
                playerIcon.SetActive(false);
                monsterIcon.SetActive(false);
                heroIcon.SetActive(true);
                dialogLabel.text = label4;
                break;
            case 6:
                // Gives the player's speech bubble a 3 second TimeSpan before showing it; the bomb
                // button then waits for bombBtnEvent.
                timeEnable.TimeSpan = 3f;
                playerDialogLabel.transform.parent.gameObject.SetActive(true);
				playerDialogLabel.text = label5;
				heroIcon.transform.parent.gameObject.SetActive(false);
                bombBtn.SetActive(true);

                heroIcon.transform.parent.gameObject.SetActive(false);
                
                break;
            case 7:
                bombBtn.SetActive(false);
				playerDialogLabel.transform.parent.gameObject.SetActive(false);
				heroIcon.transform.parent.gameObject.SetActive(true);
              
                playerIcon.SetActive(false);
                monsterIcon.SetActive(false);
                heroIcon.SetActive(true);
                dialogLabel.text = label6;
                break;
            case 8:
				timeEnable.TimeSpan = 3f;
				playerDialogLabel.transform.parent.gameObject.SetActive(true);
				playerDialogLabel.text = label7;

				heroIcon.transform.parent.gameObject.SetActive(false);
				// One second later PlayStep9 calls ContinueButton, which moves 8 to 9 and puts up
				// the click prompt.
				Invoke("PlayStep9", 1);
                break;
            // Waits here for the click that Update handles.
            case 9:
                playerDialogLabel.transform.parent.gameObject.SetActive(false);
				ClickObj.SetActive(true);
                break;
            case 10:
                playerDialogLabel.transform.parent.gameObject.SetActive(false);
                heroIcon.transform.parent.gameObject.SetActive(true);
                playerIcon.SetActive(false);
                monsterIcon.SetActive(false);
                heroIcon.SetActive(true);
                dialogLabel.text = label10;
                break;
            case 11:
				timeEnable.TimeSpan = 3f;
				playerDialogLabel.transform.parent.gameObject.SetActive(true);
                playerDialogLabel.text = label11;
				heroIcon.transform.parent.gameObject.SetActive(false);
				// The tornado button leads to ljfBtnEvent, which jumps to step 12 after three
				// seconds rather than going through ContinueButton.
				ljfBtn.SetActive(true);
                break;
            case 12:
				ljfBtn.SetActive(false);
                playerDialogLabel.transform.parent.gameObject.SetActive(false);
                heroIcon.transform.parent.gameObject.SetActive(true);

                playerIcon.SetActive(false);
                monsterIcon.SetActive(false);
                heroIcon.SetActive(true);
                dialogLabel.text = label12;
                break;
            case 13:
                heroIcon.transform.parent.gameObject.SetActive(false);
                ClickObj.SetActive(true);
                break;
            case 14:
                heroIcon.transform.parent.gameObject.SetActive(true);
                playerIcon.SetActive(false);
                monsterIcon.SetActive(false);
                heroIcon.SetActive(true);
                dialogLabel.text = label13;
                break;
            // Entry point when isLast is set; the next advance to 16 shows the skill button.
            case 15:
                heroIcon.transform.parent.gameObject.SetActive(true);
                playerIcon.SetActive(false);
                monsterIcon.SetActive(false);
                heroIcon.SetActive(true);
                dialogLabel.text = "哥升级归来！火星鱼！哥一招霹雳闪电让你立马消失在地球上！";
                break;
            case 16:
                heroIcon.transform.parent.gameObject.SetActive(false);

                playerIcon.SetActive(false);
                monsterIcon.SetActive(false);
                skillBtn.SetActive(true);
                break;
        }
    }
    void PlayStep9()
    {
        ContinueButton();
    }
    /// <summary>
    /// Advances through Step so that changeStep runs; at step 14 it instead sets
    /// UIMSNewbieControl.step to 1 and loads ModeSelection. For example, a call at step 8 makes
    /// Step 9, while a call at step 14 leaves Step at 14 and changes scene.
    /// </summary>
    private void ContinueButton()
    {
        if(Step == 14)
        {
            UIMSNewbieControl.step = 1;
            LoadModeSelection();
        }
        else
        {
            Step++;
        }
    }

    void LoadModeSelection()
    {
        Application.LoadLevel("ModeSelection");
    }


    /// <summary>
    /// Bomb action for step 6. If a DJ_bomb(Clone) effect already exists, it is moved to
    /// EggContainer and replayed; otherwise one is loaded and spawned there. The EggController
    /// object found under EggContainer is then destroyed, slowSpeedPercent is set to 1000, the
    /// music switches, and ContinueButton moves step 6 to 7.
    /// </summary>
    void bombBtnEvent()
    {
        GameObject bombObj = GameObject.Find("DJ_bomb(Clone)");
        if(bombObj == null)
        {
            Object effectPrefab = Utils.loadObject("Prefabs/Effects", "DJ_bomb");
            bombObj = (GameObject)Instantiate(effectPrefab);
            bombObj.transform.position = GameObject.Find("EggContainer").transform.position;
        }
        else
        {
            bombObj.transform.position = GameObject.Find("EggContainer").transform.position;
            EffectHelper.play(bombObj);
        }
        Destroy(GameObject.Find("EggContainer").GetComponentInChildren<EggController>().gameObject);
        playerControl.slowSpeedPercent = 1000;
        Camera.main.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.Bomb;
        playerControl.isNewbieguide = true;
        ContinueButton();
    }
    /// <summary>
    /// Tornado action for step 11: plays the tornado sound and effect, hides the button and both
    /// speech panels, then schedules PlayStep12 three seconds later.
    /// </summary>
    void ljfBtnEvent()
    { 
        Debug.Log("ljfBtnEvent");
        Camera.main.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.Tornado;
        Object effectPrefab = Utils.loadObject("Prefabs/Effects", "tornado");
        GameObject lijuanfengObj =(GameObject)Instantiate(effectPrefab);
        ljfBtn.SetActive(false);
        playerDialogLabel.transform.parent.gameObject.SetActive(false);
        heroIcon.transform.parent.gameObject.SetActive(false);
        Invoke("PlayStep12", 3);
	}
    /// <summary>
    /// Sets 12 directly instead of incrementing, so it does not depend on the current step.
    /// </summary>
    void PlayStep12()
    {
        Step = 12;
    }
    /// <summary>
    /// Final action: clears isLast so the next Start begins at step 1, sets the hero's
    /// skillAttackCount to 5000 and spawns the attack effect, then kills the monster after 2
    /// seconds and shows the win panel after 3.
    /// </summary>
    void skillBtnEvent()
    {
        skillBtn.SetActive(false);
        Debug.Log("skill");
        isLast = false;
        Camera.main.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.HeroAttack;
        GameObject.FindGameObjectWithTag("Hero").GetComponent<PKHeroControl>().skillAttackCount = 5000;
        Object effectPrefab = Utils.loadObject("Prefabs/Effects", "heroAddAttack");
        GameObject effectObj = (GameObject)Instantiate(effectPrefab);
        Invoke("setFalseMonster", 2);
        Invoke("win", 3);
    }
    /// <summary>
    /// Plays the monster's die animation once and removes its PKMonsterControl, leaving the object
    /// in the scene.
    /// </summary>
    void setFalseMonster()
    {
        GameObject.FindGameObjectWithTag("Monster").GetComponent<Animation>().Play("die");
        GameObject.FindGameObjectWithTag("Monster").GetComponent<Animation>().wrapMode = WrapMode.Once;
        Destroy(GameObject.FindGameObjectWithTag("Monster").GetComponent<PKMonsterControl>());
    }
    /// <summary>
    /// Slides in the nested WinPanel, passing SlideInReady and this gameObject to InterfaceSlideIn,
    /// and wires the finish and play-again buttons; assigning onClick replaces any earlier handler
    /// on them.
    /// </summary>
    void win()
    {
        AllUIManager allUIMgr = AllUIManager.getInstance();


        GameObject winPanel = transform.FindChild("WinPanel/WinPanel").gameObject;
        allUIMgr.InterfaceSlideIn(winPanel, "SlideInReady", false, gameObject);

        UIImageButton finishButton = winPanel.transform.FindChild("FinishButton").GetComponent<UIImageButton>();
        UIEventListener.Get(finishButton.gameObject).onClick = FinishTraining;

        UIImageButton playAgainButton = winPanel.transform.FindChild("PlayAgainButton").GetComponent<UIImageButton>();
        UIEventListener.Get(playAgainButton.gameObject).onClick = PlayerAgain;
    }

    /// <summary>
    /// Enables and plays the firework effect inside the win panel.
    /// </summary>
    void SlideInReady()
    {
        GameObject fireworkEffect = transform.FindChild("WinPanel/WinPanel/FireworkEffect").gameObject;
        fireworkEffect.SetActive(true);
        EffectHelper.play(fireworkEffect);
    }

    /// <summary>
    /// Marks the tutorial as done in the game settings, saves them locally, sets
    /// UIMSNewbieControl.step to 0 and loads ModeSelection. The lines after the load still run in
    /// this call: they reset the censorship list, reset the entered-scene list to StartScene and
    /// ModeSelection, and save the current user.
    /// </summary>
    void FinishTraining(GameObject button)
    {
        GlobalDataManager.gameSetting.isTutorial = false;
        string gameSettingStr = GlobalFunctionManager.gamesettingToString(GlobalDataManager.gameSetting);
        GlobalFunctionManager.saveLocalData(GameSettting.Name, gameSettingStr);
        UIMSNewbieControl.step = 0;
        LoadModeSelection();

        GlobalDataManager.censorshipList.Clear();
        GlobalDataManager.EnterSceneList.Clear();
        GlobalDataManager.EnterSceneList.Add("StartScene");
        GlobalDataManager.EnterSceneList.Add("ModeSelection");
        GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
    }

    /// <summary>
    /// Saves nothing; sets UIMSNewbieControl.step to 0 as FinishTraining does, then returns to
    /// ModeSelection.
    /// </summary>
    void PlayerAgain(GameObject button)
    {
        UIMSNewbieControl.step = 0;
        LoadModeSelection();
    }
}
