/*
 * Runs the victory screen that plays after a level is cleared, as a chain of steps that each start
 * the next. Setting ISShow slides the panel in, and when that finishes a treasure chest drops in.
 * When the chest lands, the star rating and coin reward are worked out, saved and added to the
 * global user and level-progress data. After a short wait, the coin label counts up once per
 * frame. It then reveals the stars one by one through iTween completion callbacks named by string,
 * and finally slides up the restart, home and next-level buttons. A click during the count skips
 * straight to the final state.
 */
using UnityEngine;
using System.Collections;

public class VictoryInterfaceControl : MonoBehaviour
{
	#region Fields

	private GameObject victoryInterface;
    /// <summary>
    /// The first chest shown; it is swapped for treasureChest_2 once the fall animation completes.
    /// </summary>
    private GameObject treasureChest_1;             // After the victory 1st show  
    private GameObject treasureChest_2;             // After the victory 2nd show
    private UILabel currentLevelCoins;
    /// <summary>
    /// True only while the coin label is counting up; Update does nothing on this screen while it
    /// is false.
    /// </summary>
    private bool canAddNO;
    private GameObject starEffect;
    private GameObject fireworkEffect;
    private GameObject coinEffect;
    private GameObject treasureChestEffect;
    /// <summary>
    /// Built on the first chest fall and reused afterwards, so the starting point of the fall is
    /// fixed at the chest's position at that time.
    /// </summary>
    private Hashtable treasureChestFallHT;
    /// <summary>
    /// Coins awarded for this clear; it is also the target value of the count-up.
    /// </summary>
    private int currentCoins;
    /// <summary>
    /// 1 to 3, set in VictoryInterfaceCalculate from the hero's remaining fill amount.
    /// </summary>
    private int starNumber;
    private UISprite oneStar;
    private UISprite twoStar;
    private UISprite threeStar;
    private GameObject victoryButtons;
    /// <summary>
    /// Sprite from the sibling battle interface; its fillAmount decides the star rating.
    /// </summary>
    private UISprite heroBloodSprite;
    private GameObject awardSprite;
    private bool isShow;
    private AllUIManager uiManager;
    private int addSuper;
    private int addStar;
    /// <summary>
    /// Coins added to the label each frame during the count-up, from GetAddCountPerTime.
    /// </summary>
    private int addCurrent;
    /// <summary>
    /// Blocks a second button move-in until VictoryButtonsMoveReady clears it.
    /// </summary>
    private bool hadButtonMove; // When all the stars are show, they move up
    #endregion

	#region Properties
	
	/// <summary>
	/// Setting this is what opens or closes the panel, because the setter also calls
	/// InterfaceShowControl; assigning the value it already has does nothing visible.
	/// </summary>
	public bool ISShow 
    {
        get
        {
            return isShow;
        } 
        set
        {
            isShow = value;
            InterfaceShowControl();
        }
    }
    #endregion

	#region MonoBehaviour lifecycles

    // Use this for initialization
    void Start() 
    {
        Initdata();
    }
    #endregion


    // Set all the initial data
    private void Initdata()
    {
        // Depends on the parent object carrying AllUIManager and on the child paths below; a
        // renamed child makes FindChild return null and the following member access throw.
        uiManager = transform.parent.GetComponent<AllUIManager>();
        victoryInterface = transform.FindChild("VictoryInterface").gameObject;
        victoryInterface.SetActive(false);
        treasureChest_1 = victoryInterface.transform.FindChild("TreasureChest_1").gameObject;
        treasureChest_1.SetActive(false);
        treasureChest_2 = victoryInterface.transform.FindChild("TreasureChest_2").gameObject;
        treasureChest_2.SetActive(false);
        UIImageButton restartButton = victoryInterface.transform.FindChild("Button/RestartButton").GetComponent<UIImageButton>();
        UIImageButton homeButton = victoryInterface.transform.FindChild("Button/HomeButton").GetComponent<UIImageButton>();
        UIImageButton nextButton = victoryInterface.transform.FindChild("Button/NextLevelButton").GetComponent<UIImageButton>();
        currentLevelCoins = victoryInterface.transform.FindChild("CurrentLevelCoins").GetComponent<UILabel>();
        oneStar = victoryInterface.transform.FindChild("StartsSprite/OneSprite").GetComponent<UISprite>();
        twoStar = victoryInterface.transform.FindChild("StartsSprite/TwoSprite").GetComponent<UISprite>();
        threeStar = victoryInterface.transform.FindChild("StartsSprite/ThreeSprite").GetComponent<UISprite>();
        victoryButtons = victoryInterface.transform.FindChild("Button").gameObject;
        awardSprite = victoryInterface.transform.FindChild("AwardSprite").gameObject;
        starEffect = victoryInterface.transform.FindChild("StartsSprite/StarEffect").gameObject;
        fireworkEffect = victoryInterface.transform.FindChild("FireworkEffect").gameObject;
        coinEffect = victoryInterface.transform.FindChild("TreasureChest_2/CoinEffect").gameObject;
        treasureChestEffect = victoryInterface.transform.FindChild("TreasureChest_2/TreasureChestEffect").gameObject;

        // Effect
        starEffect.SetActive(false);
        fireworkEffect.SetActive(false);
        coinEffect.SetActive(false);
        // This effect sits under TreasureChest_2, which is hidden just above, so it stays
        // invisible until that chest is shown.
        treasureChestEffect.SetActive(true);
        awardSprite.SetActive(false);

        // The user's data 
        heroBloodSprite = transform.parent.FindChild("BattleInterface/BottomLeftAnchor/nlkLeftSprite/xtLeftSprite").GetComponent<UISprite>();

        victoryButtons.SetActive(false);

        oneStar.gameObject.SetActive(false);
        twoStar.gameObject.SetActive(false);
        threeStar.gameObject.SetActive(false);

        // Wires the three buttons; each handler receives the clicked object and ignores a null
        // one.
        UIEventListener.Get(restartButton.gameObject).onClick = RestartTheGame;
        UIEventListener.Get(homeButton.gameObject).onClick = ReturnToMainMenu;
        UIEventListener.Get(nextButton.gameObject).onClick = JumpToNextLevel;
    }

    /// <summary>
    /// Runs the coin count-up; it only acts while canAddNO is set.
    /// </summary>
    void Update()
    {
        VictoryInterfaceCalcute();
    }

    /// <summary>
    /// Splits a total into about 50 steps, and never fewer than 1 per step. For example, 120 gives
    /// 2.4, truncated to 2 (60 frames), and 30 gives 0, which is raised to 1 (30 frames).
    /// </summary>
    int GetAddCountPerTime(int count)
    {

        int divided = (int)(count / 50.0f);
        if (divided < 1)
        {
            return 1;
        }
        return divided;
    }

    // Caculate all the coins and disply on the interface
    private void VictoryInterfaceCalculate()
    {
        // Resets the label so the count-up always starts from zero.
        currentLevelCoins.text = "0";
		
		CensorshipPassData passData = new CensorshipPassData();

        // In the super scene the current level id is replaced by the normal one before it is used
        // for the star rule and progress below.
        if(GlobalDataManager.ChangeSceneName.Equals("SuperScene"))
        {
            GlobalDataManager.gCurCensorshipId  = GlobalDataManager.gNormalCurCensorshipId;   
        }
        GlobalDataManager.hehe = true;
        Debug.Log("1 检测数值加密：GlobalDataManager.hehe = " + GlobalDataManager.hehe+ " DateTime:" +System.DateTime.Now);

        // Levels with id below 3 need 40% fill for three stars, and later ones need 50%. For
        // example, 0.45 at id 5 gives 2 stars, and any fill under 0.2 gives 1 star.
        if (GlobalDataManager.gCurCensorshipId < 3)
        {
            if (heroBloodSprite.fillAmount >= 0.4f)
            {
                starNumber = 3;
                // Three stars also add one energy to the user.
                GlobalDataManager.CurrentUser.EnergyCount += 1;
            }
            else if (heroBloodSprite.fillAmount >= 0.2f)
            {
                starNumber = 2;
            }
            else
            {
                starNumber = 1;
            }
        }
        else
        {
            if (heroBloodSprite.fillAmount >= 0.5f)
            {
                starNumber = 3;
                GlobalDataManager.CurrentUser.EnergyCount += 1;
            }
            else if (heroBloodSprite.fillAmount >= 0.2f)
            {
                starNumber = 2;
            }
            else
            {
                starNumber = 1;
            }
        }
       

        // For example, 3 stars with gNormalCurCensorshipId 1 gives 20 × 3 × 2 = 120 coins.
        currentCoins = 20 * starNumber * (GlobalDataManager.gNormalCurCensorshipId + 1);
        // The coins are added to the user and saved here, before the count-up starts, so leaving
        // the screen early does not lose them.
        GlobalDataManager.CurrentUser.CurrentUserCoin += currentCoins;

        GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);

        Debug.Log("2 检测数值加密：GlobalDataManager.hehe = " + GlobalDataManager.hehe + " DateTime:" + System.DateTime.Now);

        addCurrent = GetAddCountPerTime (currentCoins);

        // Count is checked on each pass, so an entry appended inside the loop is visited too; its
        // Id is one higher than the match, so it does not match again.
        for(int i = 0 ; i < GlobalDataManager.CPassData.Count; i++)
        {
            passData = GlobalDataManager.CPassData[i];
            // Progress ids are one higher than the current level id.
            if(passData.Id == GlobalDataManager.gCurCensorshipId + 1)
            {
                // A first clear (StarLevel 0) unlocks the following level by appending an entry
                // with StarLevel 0, as long as its id is at most 32, and sets isOpenNewLevel.
                if(GlobalDataManager.gCurCensorshipId + 2 <= 32  && passData.StarLevel == 0)
                {
                    GlobalDataManager.isOpenNewLevel = true;
                    CensorshipPassData newPassData = new CensorshipPassData();
                    newPassData.Id = GlobalDataManager.gCurCensorshipId + 2;
                    newPassData.StarLevel = 0;
                    GlobalDataManager.CPassData.Add(newPassData);
                }

                // The saved star level only ever rises; a worse replay keeps the best result.
                if ( starNumber > passData.StarLevel)
                {
                    passData.StarLevel = starNumber;
                }                  
            }
        }
        
        // The whole progress list is serialized and stored locally under CensorshipPassData.name.
        string allData = GlobalFunctionManager.CensorshipPassDataListToString(GlobalDataManager.CPassData);
        GlobalFunctionManager.saveLocalData(CensorshipPassData.name, allData);
    }

    /// <summary>
    /// Called every frame; the label text itself holds the running count and is parsed back to an
    /// int each frame.
    /// </summary>
    private void VictoryInterfaceCalcute()
    {
        if (canAddNO)
        {
            // A left click while counting skips the animation: it shows the final coins, the stars
            // and the buttons at once, without the punch tweens.
            if (Input.GetMouseButtonDown(0))
            {
                currentLevelCoins.text = currentCoins.ToString();
				
				canAddNO = false;
                if (starNumber == 1)
                {
                    oneStar.gameObject.SetActive(true);
                    twoStar.gameObject.SetActive(false);
                    threeStar.gameObject.SetActive(false);
                }
                else if (starNumber == 2)
                {
                    oneStar.gameObject.SetActive(true);
                    twoStar.gameObject.SetActive(true);
                    threeStar.gameObject.SetActive(false);
                }
                else
                {
                    oneStar.gameObject.SetActive(true);
                    twoStar.gameObject.SetActive(true);
                    threeStar.gameObject.SetActive(true);
					
                    // In the skip path the award is shown only for three stars.
                    uiManager.DynamicShow(awardSprite,true,string.Empty,gameObject);
                }
                victoryButtons.SetActive(true);
                fireworkEffect.SetActive(true);
                
            }
            else
            {
                if (System.Convert.ToInt32(currentLevelCoins.text.Trim()) < currentCoins)
                {
                    // Clamps the last step so the label lands exactly on currentCoins instead of
                    // overshooting it.
                    if (System.Convert.ToInt32(currentLevelCoins.text.Trim()) + addCurrent > currentCoins)
                    {                        
                        currentLevelCoins.text = currentCoins.ToString();
                    }
                    else
                    {
                        currentLevelCoins.text = (System.Convert.ToInt32(currentLevelCoins.text.Trim()) + addCurrent).ToString();
                    }
                }
                // Reaching the target ends the count-up once and starts the star reveal chain.
                if (System.Convert.ToInt32(currentLevelCoins.text) == currentCoins)
                {
                    canAddNO = false;
                    this.ShowStar();
                }
            }
        }
    }

    // Show one star firstly
    private void ShowStar()
    {
        Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.Ding;
        oneStar.gameObject.SetActive(true);
        string name = string.Empty;
        
        if (starNumber == 1)
        {
            name = "StarFlyReady";
            
            //清除其余星星
            twoStar.gameObject.SetActive(false);
            threeStar.gameObject.SetActive(false);
        }
        else
        {
            name = "TwoStarShow";
        }
        // The name becomes the iTween oncomplete message, so it must match a method on this
        // object.
        iTween.PunchScale(oneStar.gameObject, StarShowHashTable(oneStar.gameObject, name));
        starEffect.transform.localPosition = oneStar.transform.localPosition;
        starEffect.SetActive(true);
        EffectHelper.play(starEffect);
    }

    // Show two stars
    private void TwoStarShow()
    {
        Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.Ding;
        twoStar.gameObject.SetActive(true);
        string name = string.Empty;
        if (starNumber == 2)
        {
            name = "StarFlyReady";
            twoStar.gameObject.SetActive(true);
            threeStar.gameObject.SetActive(false);
        }
        else if (starNumber == 3)
        {
            name = "ThreeStarShow";
        }
        iTween.PunchScale(twoStar.gameObject, StarShowHashTable(twoStar.gameObject, name));
        starEffect.transform.localPosition = twoStar.transform.localPosition;
        starEffect.SetActive(true);
        EffectHelper.play(starEffect);
        
    }

    // Show the three star
    private void ThreeStarShow()
    {
        Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.Ding;
        threeStar.gameObject.SetActive(true);
        
        iTween.PunchScale(threeStar.gameObject, StarShowHashTable(threeStar.gameObject, "StarFlyReady"));
        starEffect.transform.localPosition = threeStar.transform.localPosition;
        starEffect.SetActive(true);
        EffectHelper.play(starEffect);
       
    }

    /// <summary>
    /// Ends the star chain by moving the buttons in from 3 units below their resting position;
    /// MoveFrom animates them back up to where they are now.
    /// </summary>
    private void StarFlyReady()
    {
        if (!hadButtonMove)
        {
            Vector3 vector = new Vector3(victoryButtons.transform.position.x, victoryButtons.transform.position.y - 3.0f, victoryButtons.transform.position.z);
            victoryButtons.SetActive(true);
            // The completion callback, VictoryButtonsMoveReady, is sent to this object because
            // isLocalMethod is true.
            iTween.MoveFrom(victoryButtons, InterfaceMoveHashtable(victoryButtons, vector, "VictoryButtonsMoveReady", true, victoryButtons, iTween.EaseType.spring, 5.0f));
            hadButtonMove = true;
        }
    }

    // Show the homebuutton , replybutton and nextbutton. Also, if got three star,show the firework and award
    private void VictoryButtonsMoveReady()
    {
        // Clearing the flag here allows the button move-in to run again the next time the chain
        // reaches StarFlyReady.
        hadButtonMove = false;
        fireworkEffect.SetActive(true);
        if (starNumber == 3)
        {
            awardSprite.SetActive(true);            
            uiManager.DynamicShow(awardSprite, true, string.Empty, gameObject);
        }
    }

    /// <summary>
    /// Only acts when the requested state differs from the panel's current active state; the
    /// callback names passed here are methods on this object.
    /// </summary>
    private void InterfaceShowControl()
    {
        if (isShow && !victoryInterface.activeSelf)
        {
            uiManager.InterfaceSlideIn(victoryInterface, "InterfaceSlideInReady", false, gameObject);
        }
        else if (!isShow && victoryInterface.activeSelf)
        {
            uiManager.InterfaceSlideOut(victoryInterface, "SlideOutReady", false, gameObject);
        }
    }

    /// <summary>
    /// After the slide-in, the chest drop starts the reward sequence.
    /// </summary>
    private void InterfaceSlideInReady()
    {
        TreasureChestFallDown();
    }

    private void TreasureChestFallDown()
    {
        if (treasureChestFallHT == null)
        {
            // The chest starts 2 units above its place and MoveFrom brings it down with a bounce
            // ease.
            Vector3 fallVector = new Vector3(treasureChest_1.transform.position.x, treasureChest_1.transform.position.y + 2.0f, treasureChest_1.transform.position.z);


            treasureChestFallHT = InterfaceMoveHashtable(treasureChest_1, fallVector, "TreasureChestMoveReady", true, treasureChest_1, iTween.EaseType.easeInOutBounce, 2.8f);
        }		

		treasureChest_1.SetActive(true);  
        iTween.MoveFrom(treasureChest_1, treasureChestFallHT);
    }

    /// <summary>
    /// Chest landing: swaps the chests, works out and saves the reward, then waits 2.5 seconds
    /// before counting.
    /// </summary>
    private void TreasureChestMoveReady()
    {
        coinEffect.SetActive(true);
        treasureChest_1.SetActive(false);
        treasureChest_2.SetActive(true);
        treasureChestEffect.SetActive(true);
        VictoryInterfaceCalculate();
        StartCoroutine(WaitForAddCoin(2.5f));
    }

    private IEnumerator WaitForAddCoin(float time)
    {
        yield return new WaitForSeconds(time);
        // Enables the count-up in Update.
        canAddNO = true;

        // Play the music			
        Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.GoldAddition;
    }

    /// <summary>
    /// Hides the panel and resets its position to the origin after sliding out.
    /// </summary>
    private void SlideOutReady()
    {
        victoryInterface.SetActive(false);
        victoryInterface.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Builds iTween arguments for a position move. isLocalMethod picks this object as the
    /// completion target instead of targetObject, and objParams is passed to the callback. No
    /// callback is added for a null or empty name.
    /// </summary>
    private Hashtable InterfaceMoveHashtable(GameObject objParams, Vector3 t_vector, string onCompleteMethod, bool isLocalMethod, GameObject targetObject, iTween.EaseType easeType, float speed)
    {

        Hashtable hash = new Hashtable();
        hash.Add("easeType", easeType);
        hash.Add("loopType", iTween.LoopType.none);     // none   "none循环; pingpong反复回归正弦 , loop重头开始"
        hash.Add("amount", new Vector3(0.1f, 0.1f, 0.0f));

        //US:速度
        hash.Add("speed", speed);
        //US:动画绘制时间
        hash.Add("time", 0.8f);
        hash.Add("position", t_vector);                   // 目标路径
        if (!string.IsNullOrEmpty(onCompleteMethod)) 
        {
           
            hash.Add("oncomplete", onCompleteMethod);           // What happens when completed
           
            hash.Add("oncompleteparams", objParams);

            if (isLocalMethod)
            {
                hash.Add("oncompletetarget", gameObject);
            }
            else
            {
                hash.Add("oncompletetarget", targetObject);
            }
        }

        // Lets the tween run regardless of Time.timeScale.
        hash.Add("ignoretimescale", true);
        return hash;
    } 

    /// <summary>
    /// Builds punch-scale arguments for a star; the completion message always goes to this object.
    /// </summary>
    private Hashtable StarShowHashTable(GameObject obj, string onCompleteMethod)
    {

        Hashtable hash = new Hashtable();
        hash.Add("easeType", iTween.EaseType.easeInOutBack);
        hash.Add("loopType", iTween.LoopType.none);             // none循环
        hash.Add("speed", 0.5f);
        hash.Add("time", 0.6f);
        hash.Add("amount", new Vector3(3.0f, 3.0f, 3.0f));      // 对象局部坐标的缩放特性


        if (!string.IsNullOrEmpty(onCompleteMethod))
        {
            hash.Add("oncomplete", onCompleteMethod);

            hash.Add("oncompletetarget", gameObject);
        }

        hash.Add("ignoretimescale", true);
        return hash;
    }  

    // The button event
    private void RestartTheGame(GameObject button)
    {
        
        if (button == null)
            return;

        Debug.Log("Restart The Game!");
        GlobalDataManager.isComefromNormal = true;
        // Pops the last entry of EnterSceneList, so the list needs at least one entry; otherwise
        // RemoveAt throws.
        GlobalDataManager.EnterSceneList.RemoveAt(GlobalDataManager.EnterSceneList.Count - 1);
        Application.LoadLevelAsync("MapCersorship");
    }

    private void RestartingTheGame()
    {
        Debug.Log("RestartingTheGame");
        uiManager.CurrentGameState = AllUIManager.GameState.Gaming;
        gameObject.SetActive(false);
        GlobalDataManager.gCurCensorshipId = GlobalDataManager.gNormalCurCensorshipId;
        GlobalDataManager.ChangeSceneName = "BattleScene2";
        
        Object loadingObj = Utils.loadObject("Prefabs/Effects", "LoadingScene");
        GameObject loading = (GameObject)Object.Instantiate(loadingObj);
        loading.GetComponent<LoadingSceneController>().isSuperScene = false;
        loading.GetComponent<LoadingSceneController>().isRestart = true;
        Utils.loadScene();
        Time.timeScale = 1.0f;
        GlobalDataManager.EnterSceneList.RemoveAt(GlobalDataManager.EnterSceneList.Count - 1);
    }

    private void ReturnToMainMenu(GameObject button)
    {
        if (button == null)
            return;
		
		MapPathControl.isFinishMove= false;
        GlobalDataManager.isOpenNewLevel = false;
        GlobalDataManager.isComefromNormal = false;
        // Removes the last two entries, so this needs at least two in the list.
        GlobalDataManager.EnterSceneList.RemoveRange(GlobalDataManager.EnterSceneList.Count - 2, 2);
        Application.LoadLevelAsync("ModeSelection");
    }

    /// <summary>
    /// Goes back to the level map like RestartTheGame, with the same stack pop and flag; it does
    /// not choose the next level itself.
    /// </summary>
    private void JumpToNextLevel(GameObject button)
    {
     
        if (button == null)
            return;
        
        GlobalDataManager.isComefromNormal = true;
        GlobalDataManager.EnterSceneList.RemoveAt(GlobalDataManager.EnterSceneList.Count - 1);
        
        Application.LoadLevelAsync("MapCersorship");
    }
}
