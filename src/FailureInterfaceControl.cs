/*
 * Shows and hides the failure panel and handles its buttons. Setting ISShow to true slides the
 * panel in, plays the failure music and pays a coin award once per showing; setting it to false
 * slides the panel out. Each button leaves the battle through an async scene load, after adjusting
 * shared GlobalDataManager flags and, for restart and home, the EnterSceneList scene history.
 */
using UnityEngine;

/// <summary>
/// Failure interface control.
/// </summary>
public class FailureInterfaceControl : MonoBehaviour
{

    GameObject failureInterface;

    UIImageButton button_1;
    UIImageButton button_2;

    UILabel awardCoinLabel;

    bool isShow;
    /// <summary>
    /// We get and set is show.
    /// </summary>
    public bool ISShow
    {
        get
        {
            return isShow;
        }
        set
        {
            this.isShow = value;
            InterfaceShowControl();
        }
    }

    AllUIManager uiManager;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Expects an AllUIManager on the parent object.
        this.uiManager = this.transform.parent.GetComponent<AllUIManager>();

        this.failureInterface = this.transform.FindChild("FailureInterface").gameObject;
        button_1 = this.failureInterface.transform.FindChild("Button_1").GetComponent<UIImageButton>();
        button_2 = failureInterface.transform.FindChild("Button_2").GetComponent<UIImageButton>();
        awardCoinLabel = failureInterface.transform.FindChild("CurrentLevelCoins").GetComponent<UILabel>();
        UIImageButton restartButton = failureInterface.transform.FindChild("RestartButton").GetComponent<UIImageButton>();

        UIEventListener.Get(restartButton.gameObject).onClick = RestartTheGame;
        UIImageButton returnHomeMenuButton = failureInterface.transform.FindChild("HomeButton").GetComponent<UIImageButton>();

        UIEventListener.Get(returnHomeMenuButton.gameObject).onClick = ReturnToMainMenu;
        UIEventListener.Get(this.button_1.gameObject).onClick = Button_1OnClick;
        UIEventListener.Get(this.button_2.gameObject).onClick = Button_2OnClick;
    }

    void Button_1OnClick(GameObject button)
    {
        MapPathControl.isFinishMove = false;
        GlobalDataManager.isOpenNewLevel = false;
        Application.LoadLevelAsync("ModeSelection");
        // Tells the ModeSelection scene which panel to open; Button_2OnClick sets 2.
        GlobalDataManager.showInterfaceIndex = 1;
    }

    void Button_2OnClick(GameObject button)
    {
        MapPathControl.isFinishMove = false;
        GlobalDataManager.isOpenNewLevel = false;
        Application.LoadLevelAsync("ModeSelection");
        GlobalDataManager.showInterfaceIndex = 2;
    }

    /// <summary>
    /// Interfaces the show control.
    /// </summary>
    void InterfaceShowControl()
    {
        if (isShow)
        {
            // Paying only when the panel is not yet active keeps repeated true assignments from
            // paying twice.
            if (!failureInterface.activeSelf)
            {
                Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.Fail;
                uiManager.InterfaceSlideIn(failureInterface);
                // The award grows with the normal stage id: id 4 pays (4 + 1) * 6 = 30 coins.
                int awardCoins = (GlobalDataManager.gNormalCurCensorshipId + 1) * 6;
                awardCoinLabel.text = awardCoins.ToString();


                GlobalDataManager.hehe = true;
                GlobalDataManager.CurrentUser.CurrentUserCoin += awardCoins;
                GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
            }
        }
        else
        {
            if (failureInterface.activeSelf)
            {
                uiManager.InterfaceSlideOut(failureInterface);
            }
        }
    }

    /// <summary>
    /// Returns to mainmenu.
    /// </summary>
    /// <param name="button">Button.</param>
    void ReturnToMainMenu(GameObject button)
    {
        if (button == null)
        {
            return;
        }
        MapPathControl.isFinishMove = false;
        GlobalDataManager.isOpenNewLevel = false;
        GlobalDataManager.isComefromNormal = false;
        // Drops the last two entries of the scene history; List.RemoveRange throws if fewer than
        // two are present.
        GlobalDataManager.EnterSceneList.RemoveRange(GlobalDataManager.EnterSceneList.Count - 2, 2);

        Application.LoadLevelAsync("ModeSelection");
    }

    /// <summary>
    /// Restarts the game.
    /// </summary>
    /// <param name="button">Button.</param>
    void RestartTheGame(GameObject button)
    {
        if (button == null)
        {
            return;
        }
        Debug.Log("Restart The Game!");
        GlobalDataManager.isComefromNormal = true;
        // Drops only the last history entry before loading MapCersorship.
        GlobalDataManager.EnterSceneList.RemoveAt(GlobalDataManager.EnterSceneList.Count - 1);

        Application.LoadLevelAsync("MapCersorship");

        // Resets the time scale to normal speed for the next scene.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Restartings the game sample.
    /// </summary>
    void RestartingTheGame()
    {
        Debug.Log("RestartingTheGame");
        // Puts the UI back into the Gaming state, hides this object, restores the normal stage id
        // and loads BattleScene2 through a loading prefab flagged as a restart.
        uiManager.CurrentGameState = AllUIManager.GameState.Gaming;
        this.gameObject.SetActive(false);
        GlobalDataManager.gCurCensorshipId = GlobalDataManager.gNormalCurCensorshipId;
        GlobalDataManager.ChangeSceneName = "BattleScene2";
        
        UnityEngine.Object loadingSceneObj = Utils.loadObject("Prefabs/Effects", "LoadingScene");
        GameObject loadingSceneGM = (GameObject)Instantiate(loadingSceneObj);
        loadingSceneGM.GetComponent<LoadingSceneController>().isSuperScene = false;
        loadingSceneGM.GetComponent<LoadingSceneController>().isRestart = true;
        Utils.loadScene();

        Time.timeScale = 1f;
    }
}
