/*
 * Main-menu hub that wires NGUI buttons in Awake to handlers that open the achievement, skill,
 * coin shop, player upgrade, pet selection, carnival and first-gift panels, plus a return button
 * that goes back one scene. Each panel handler loads its prefab from Resources on first use,
 * parents it under the camera's UIPanel, caches it in a field and then sets its control's show
 * flag, so later clicks reuse that same instance. Update polls
 * GlobalDataManager.showInterfaceIndex so other code can ask for a panel to open here, and a
 * repeating invoke keeps the coin label in step with the current user's coins.
 */
using UnityEngine;

public class ModeSelectionInterfaceControl : MonoBehaviour
{
    public UIImageButton achievementButton;
    public UIImageButton skillButton;
    public UIImageButton playerSelectionButton;
    public UIImageButton petSelectionButton;
    public UIImageButton buyCoinButton;
    public UIImageButton carnivalGiftButton;
    public UIImageButton returnButton;
    public UIImageButton firstGiftButton;
    public UILabel totalCoinLabel;
    public GameObject prohibitInterface;

    /// <summary>
    /// Cached panel instances; each stays null until its handler first creates or finds the panel,
    /// and from then on that handler reuses it.
    /// </summary>
    private GameObject achievementInterface;
    private GameObject playerSelectionInterface;
    private GameObject petSelectionInterface;

    private GameObject buyCoinInterface;
    private GameObject buyEnergyInterface;

    private GameObject carnivalGiftInterface;
    private GameObject skillInterface;

    private GameObject firstGiftInterface;

    AllUIManager uiManager;
    private GameObject particalObj;
    void Start()
    {
   

    }
    void Awake()
    {
        uiManager = AllUIManager.getInstance();
        // The achievement, coin, skill, return and carnival buttons are wired with no null check,
        // so they must be assigned in the inspector; the first-gift, player and pet buttons may be
        // left empty.
        UIEventListener.Get(achievementButton.gameObject).onClick = AchievementButtonOnClick;
        UIEventListener.Get(buyCoinButton.gameObject).onClick = BuyCoinButtonOnClick;
        UIEventListener.Get(skillButton.gameObject).onClick = SkillButtonOnClick;
        UIEventListener.Get(returnButton.gameObject).onClick = ReturnButtonOnClick;

        // The first-gift button is shown and wired only while the player has not yet received the
        // big gift; once hadGetBigGift is true it is hidden and never gets a click handler.
        if (!GlobalDataManager.gameSetting.hadGetBigGift)
        {
            if (firstGiftButton != null)
            {
                firstGiftButton.gameObject.SetActive(true);
                UIEventListener.Get(firstGiftButton.gameObject).onClick = FirstGiftButtonOnClick;
            }
        }
        else
        {
            if (firstGiftButton != null)
            {
                firstGiftButton.gameObject.SetActive(false);
            }
            
        }


        if (playerSelectionButton != null)
        {
            UIEventListener.Get(playerSelectionButton.gameObject).onClick = PlayerSelectionButtonOnClick;
        }
        if (petSelectionButton != null)
        {
            UIEventListener.Get(petSelectionButton.gameObject).onClick = PetSelectionButtonOnClick;
        }
        
        UIEventListener.Get(carnivalGiftButton.gameObject).onClick = CarnivalGiftButton;

      
        // Runs at once and then every 0.7 s, so coin changes made by other panels appear within
        // that delay without this class being told of them.
        InvokeRepeating("RefreshTheTotalCoin",0,0.7f);
    }

    void Update()
    {
		// Checked every frame, so a panel requested through showInterfaceIndex opens on the next
		// frame after the index is set.
		AutomaticPopUpInterface ();
    }

    void RefreshTheTotalCoin()
    {
        totalCoinLabel.text=GlobalDataManager.CurrentUser.CurrentUserCoin.ToString();
    }

    void AutomaticPopUpInterface()
    {
        // Index values: 1 opens player upgrade, 2 skill, 3 pet; any other non-zero value falls to
        // default, is not reset, and is checked again every frame.
        if(GlobalDataManager.showInterfaceIndex==0)
        {
            return;
        }
        switch (GlobalDataManager.showInterfaceIndex)
        { 
            case 1://打开玩家数值升级界面
                // The index is reset to 0 before opening so the request is handled once rather
                // than reopening the panel each frame; this object's own gameObject is passed only
                // to get past the handler's null check.
                GlobalDataManager.showInterfaceIndex = 0;
                PlayerSelectionButtonOnClick(gameObject);
                break;
            case 2://打开技能升级界面
                GlobalDataManager.showInterfaceIndex = 0;
                SkillButtonOnClick(skillButton.gameObject);
                break;
            case 3://打开宠物数值升级界面
                GlobalDataManager.showInterfaceIndex = 0;
                PetSelectionButtonOnClick(gameObject);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Opens the coin shop. If no panel is cached yet, it first looks for a direct child of this
    /// object named "BuyCoinInterface(Clone)", the name Unity gives an instantiated copy of that
    /// prefab, and only loads and instantiates the prefab when none is found; the achievement and
    /// skill handlers follow the same steps.
    /// </summary>
    void BuyCoinButtonOnClick(GameObject button)
    {
        if (button == null) return;

        if (buyCoinInterface == null)
        {
            Transform existingClone = this.transform.FindChild("BuyCoinInterface(Clone)");
            if (existingClone == null)
            {
                Object obj = Resources.Load("Prefabs/UI/BuyCoinInterface");
                buyCoinInterface = (GameObject)Instantiate(obj);
                // Only the root object's layer is set; its children keep whatever layer they have
                // in the prefab.
                buyCoinInterface.layer = LayerMask.NameToLayer("2dUI");
                // Assigning transform.parent keeps the world transform, so scale and local
                // position are reset next to sit the panel at 1:1 in the centre of UIPanel.
                buyCoinInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
                buyCoinInterface.transform.localScale = new Vector3(1, 1, 1);
                buyCoinInterface.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                buyCoinInterface = existingClone.gameObject;
            }
        }
        // The control is read from the panel's root object, so the prefab root must carry
        // BuyCoinInterfaceControl.
        BuyCoinInterfaceControl control = buyCoinInterface.transform.GetComponent<BuyCoinInterfaceControl>();
        control.ISShow = true;
    }
    /// <summary>
    /// 打开或者关闭成就界面
    /// </summary>
    /// <param name="button"></param>
    void AchievementButtonOnClick(GameObject button)
    {
        if (button == null) return;

        if (achievementInterface == null)
        {
            Transform existingClone = this.transform.FindChild("AchievementInterface(Clone)");
            if (existingClone == null)
            {
                Object obj = Resources.Load("Prefabs/UI/AchievementInterface");
                achievementInterface = (GameObject)Instantiate(obj);
                achievementInterface.layer = LayerMask.NameToLayer("2dUI");
                achievementInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
                achievementInterface.transform.localScale = new Vector3(1, 1, 1);
                achievementInterface.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                achievementInterface = existingClone.gameObject;
            }
        }

        AchievementControl control = achievementInterface.GetComponent<AchievementControl>();
        control.ISShow = true;
    }

    /// <summary>
    /// 打开或者关闭技能界面
    /// </summary>
    /// <param name="button"></param>
    void SkillButtonOnClick(GameObject button)
    {
        if (button == null) return;

        if (skillInterface == null)
        {
            Transform existingClone = this.transform.FindChild("SkillInterface(Clone)");
            if (existingClone == null)
            {
                Object obj = Resources.Load("Prefabs/UI/SkillInterface");
                skillInterface = (GameObject)Instantiate(obj);
                skillInterface.layer = LayerMask.NameToLayer("2dUI");
                skillInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
                skillInterface.transform.localScale = new Vector3(1, 1, 1);
                skillInterface.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                skillInterface = existingClone.gameObject;
            }
        }

        SkillUpdateControl skillControl = skillInterface.GetComponent<SkillUpdateControl>();
        skillControl.ISShow = true;
    }

    /// <summary>
    /// 打开或关闭玩家数值升级界面
    /// </summary>
    /// <param name="button"></param>
    void PlayerSelectionButtonOnClick(GameObject button)
    {
        // Unlike the coin, achievement and skill handlers, no search for an existing clone is made
        // here; only the cached field stops a second instance from being created.
        if (button == null) return;

        if (playerSelectionInterface == null)
        {
            //直接加载界面
            Object obj = Resources.Load("Prefabs/UI/UpdateInterface");
            playerSelectionInterface = (GameObject)Instantiate(obj);
            playerSelectionInterface.layer = LayerMask.NameToLayer("2dUI");
            playerSelectionInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
            playerSelectionInterface.transform.localScale = new Vector3(1, 1, 1);
            playerSelectionInterface.transform.localPosition = new Vector3(0, 0, 0);
            playerSelectionInterface.SetActive(true);
        }
        UpdatePlayerControl control = playerSelectionInterface.GetComponent<UpdatePlayerControl>();
        control.ISShow = true;
    }

    //打开或关闭宠物数值升级界面
    void PetSelectionButtonOnClick(GameObject button)
    {
        
            if (button == null) return;

            // Same steps as the player handler, loading PetSelectInterface and expecting
            // PetSelectionControl on its root.
            if (petSelectionInterface == null)
            {
                //直接加载界面
                Object obj = Resources.Load("Prefabs/UI/PetSelectInterface");
                petSelectionInterface = (GameObject)Instantiate(obj);
                petSelectionInterface.layer = LayerMask.NameToLayer("2dUI");
                petSelectionInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
                petSelectionInterface.transform.localScale = new Vector3(1, 1, 1);
                petSelectionInterface.transform.localPosition = new Vector3(0, 0, 0);
                petSelectionInterface.SetActive(true);
            }
            PetSelectionControl control = petSelectionInterface.GetComponent<PetSelectionControl>();
            control.ISShow = true;
    }

    //打开或关闭嘉年华
    void CarnivalGiftButton(GameObject button) 
    {
        if (button == null) return;

        if (carnivalGiftInterface == null)
        {
            Object Obj = Resources.Load("Prefabs/UI/CarnivalGiftInterface");
            carnivalGiftInterface = (GameObject)Instantiate(Obj);
            carnivalGiftInterface.layer = LayerMask.NameToLayer("2dUI");
            carnivalGiftInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
            carnivalGiftInterface.transform.localScale = new Vector3(1, 1, 1);
            carnivalGiftInterface.transform.localPosition = new Vector3(0, 0, 0);
        }
        // GetComponentInChildren lets the control sit on the root or on any child of the carnival
        // prefab; this control's flag is named IsShow rather than ISShow.
        CarnivalGiftControl control = carnivalGiftInterface.GetComponentInChildren<CarnivalGiftControl>();
        control.IsShow = true;
    }

    void FirstGiftButtonOnClick(GameObject button)
    {
        if (button == null) return;

        if (firstGiftInterface == null)
        {
            Object Obj = Resources.Load("Prefabs/UI/FirstGirftInterface");
            firstGiftInterface = (GameObject)Instantiate(Obj);
            firstGiftInterface.layer = LayerMask.NameToLayer("2dUI");
            firstGiftInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
            firstGiftInterface.transform.localScale = new Vector3(1, 1, 1);
            firstGiftInterface.transform.localPosition = new Vector3(0, 0, 0);
        }
        // Same child lookup as the carnival handler, for the first-gift control.
        FirstGirftControl control = firstGiftInterface.GetComponentInChildren<FirstGirftControl>();
        control.ISShow = true;
    }

    void ReturnButtonOnClick(GameObject button)
    {
        
        // EnterSceneList is used as a back stack whose last entry is the current scene: the last
        // entry is dropped and the new last one is loaded, so ["A","B"] becomes ["A"] and scene
        // "A" loads; at least two entries are needed.
        GlobalDataManager.EnterSceneList.RemoveAt(GlobalDataManager.EnterSceneList.Count-1);
        Application.LoadLevel(GlobalDataManager.EnterSceneList[GlobalDataManager.EnterSceneList.Count-1]);

    }
}
