/*
 * Runs a short two-button guide on the map screen. Start shows the first button and a speech
 * bubble that hides after two seconds. button1Event opens the censorship selection window and
 * reveals the second button one second later. button2Event starts a two-second sequence that shows
 * loading, selects censorship 0 and loads BattleScene2 asynchronously.
 */
using UnityEngine;
using System.Collections;

public class UIMCNrebieControl : MonoBehaviour {

    public GameObject button1;
    public GameObject button2;
    GameObject dialogObj;
    Vector3 screen1 = new Vector3(0, 0, 0);
    Vector3 UIscreenPos = new Vector3(0,0,0);

	// Use this for initialization
	void Start () {

        button1.SetActive(true);

        dialogObj = transform.FindChild("QiPaoDHK").gameObject;
        dialogObj.SetActive(true);

        Invoke("WaitForDisplay", 2);
	}
    void WaitForDisplay()
    {
        dialogObj.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void button1Event()
    {
        SelCensorshipWindowControl selCensorship = UICamera.mainCamera.transform.FindChild("UIPanel/MapCensorshipInterface").GetComponent<SelCensorshipWindowControl>();
        selCensorship.ISShow = true;

        transform.FindChild("Label").gameObject.SetActive(false);

        dialogObj = transform.FindChild("QiPaoDHK").gameObject;
        dialogObj.SetActive(false);
        button1.SetActive(false);

        Invoke("invokeToButton2", 1);
    }
    void invokeToButton2()
    {
        button2.SetActive(true);
    }

    void button2Event()
    {
        Debug.Log("go");
        button2.SetActive(false);
        Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.FlyChickenLeg;
        StartCoroutine(WaitForJumpToNewScene());
    }

    /// <summary>
    /// Waits half a second before showing the loading panel, then 1.5 seconds more before copying
    /// censorship id 0 into the normal id, recording BattleScene2 as entered and starting the load.
    /// </summary>
    IEnumerator WaitForJumpToNewScene()
    {
        yield return new WaitForSeconds(0.5f);
        transform.parent.FindChild("Loading").GetComponent<LoadingControl>().IsShow = true;
        GlobalDataManager.gCurCensorshipId = 0;
        yield return new WaitForSeconds(1.5f);
        MapPathControl.isFinishMove = false;
        GlobalDataManager.gNormalCurCensorshipId = GlobalDataManager.gCurCensorshipId;
        GlobalDataManager.EnterSceneList.Add("BattleScene2");
        GlobalDataManager.ChangeSceneName = "BattleScene2";
        Application.LoadLevelAsync("BattleScene2");
    }
}
