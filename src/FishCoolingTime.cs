/*
 * Runs a 30-second countdown for an offered fish. Setting IsShowFish true resets the timer and
 * slides fishSprite in from the right, and 4 seconds later off to the left. At zero, fishObject is
 * destroyed and this object is deactivated.
 */
using UnityEngine;

public class FishCoolingTime : MonoBehaviour
{

    public GameObject fishSprite;
    public GameObject fishObject;
    private bool isShowFish;
    public UILabel CountDownLabel = new UILabel();
    /// <summary>
    /// Computed from Screen when the component is constructed, at 450 px beyond the right edge and
    /// two-thirds up the screen.
    /// </summary>
    private Vector3 startPostion = new Vector3(Screen.width + 450, Screen.height * 2 / 3, 0);
    private Vector3 MidPostion = new Vector3(Screen.width / 2, Screen.height * 2 / 3, 0);
    private Vector3 EndPostion = new Vector3(-450, Screen.height * 2 / 3, 0);
    private float timsSpan = 30;

    public bool IsShowFish
    {
        get { return isShowFish; }
        set
        {
            isShowFish = value;
            if (isShowFish)
            {
                ShowFish();
            }
        }
    }
	// Use this for initialization
	void Start ()
	{
        CountDownLabel.text = ((int)timsSpan).ToString ();
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (isShowFish)
        {
            if (timsSpan > 0)
            {
                timsSpan -= Time.deltaTime;
                // The cast truncates, so 12.7 shows "12".
                CountDownLabel.text = ((int)timsSpan).ToString();
            }
            else
            {
                Destroy(fishObject);
                this.gameObject.SetActive(false);
            }
        }
	}
    void ShowFish()
    {
        timsSpan = 30;
        fishSprite.transform.position = UICamera.mainCamera.ScreenToWorldPoint(startPostion);
        iTween.MoveTo(fishSprite, UICamera.mainCamera.ScreenToWorldPoint (MidPostion), 1);
        Invoke("ShowFish2", 4);
    }
    void ShowFish2()
    {
        iTween.MoveTo(fishSprite, UICamera.mainCamera.ScreenToWorldPoint(EndPostion), 1);
    }

}
