using UnityEngine;

public class SpuerTipsControl : MonoBehaviour {


    /// <summary>
    /// Screen size is read in Start, as Unity forbids reading it while the component is
    /// constructed; 450 pixels past each edge keeps the banner offscreen.
    /// </summary>
    Vector3 startPostion;
    Vector3 MidPostion;
    Vector3 EndPostion;
    

	// Use this for initialization
	void Start () {
        startPostion = new Vector3(Screen.width + 450, Screen.height * 2 / 3, 0);
        MidPostion = new Vector3(Screen.width/2, Screen.height * 2 / 3, 0);
        EndPostion = new Vector3(-450, Screen.height * 2 / 3, 0);


        this.transform.position = UICamera.mainCamera.ScreenToWorldPoint(startPostion);

       
	}

    public void OpenSpuerTips()
    {
        Invoke("ShowSpuerTips", 1.0f);
    }

    /// <summary>
    /// Slides in for 1 s, holds about 1 s, then slides out.
    /// </summary>
    void ShowSpuerTips()
    {
        this.transform.position = UICamera.mainCamera.ScreenToWorldPoint(startPostion);
        iTween.MoveTo(this.gameObject, UICamera.mainCamera.ScreenToWorldPoint(MidPostion), 1.0f);
        Invoke("ShowSpuerTips2", 2.0f);
    }

    void ShowSpuerTips2()
    {
        iTween.MoveTo(this.gameObject, UICamera.mainCamera.ScreenToWorldPoint(EndPostion), 1.0f);
        // Deactivates after the exit move plus a pause, so OpenSpuerTips needs the object
        // reactivated to show again.
        Invoke("HideSpuerTips", 3.0f);
    }



    void HideSpuerTips()
    {
        this.gameObject.SetActive(false);
    }
}
