/*
 * Shows the mode-selection tutorial according to the shared GlobalDataManager.gameSetting.step. At
 * step 1, Start places the dialog, hides the RightDoor and CupEgg buttons if they are found and
 * sets the first line; Update then raycasts each left click, and a hit on a collider named
 * LeftDoor hides the tutorial and sets the shared step to 2. Start reads the step only once, so
 * the step-2 layout, with the effect hidden and the dialog moved, appears the next time the
 * component starts, where any key or mouse press hides the dialog.
 */
using UnityEngine;
using System.Collections;

public class TheTutorialInModeSelection : MonoBehaviour {

    public int step = 1;

    private GameObject theTutorialObj;

    private GameObject effect;

    private GameObject dialogObj;

    private UILabel dialogLabel;
    private string dialogString;

    private Ray ray;
    private RaycastHit hitInfo;
	// Use this for initialization
	void Start () {
        theTutorialObj = transform.FindChild("TheTutorial_1").gameObject;

        dialogObj = theTutorialObj.transform.FindChild("Sprite").gameObject;

        effect = theTutorialObj.transform.FindChild("Effect").gameObject;

        // Takes the first UILabel found under the tutorial object.
        dialogLabel = theTutorialObj.transform.GetComponentInChildren<UILabel>();

        if (GlobalDataManager.gameSetting.step == 1)
        {
            dialogObj.transform.localPosition = new Vector3(123, -22, 0);
            GameObject door = GameObject.Find("Button/RightDoor");
            if (door != null)
            {
                door.SetActive(false);
            }

            door = GameObject.Find("Button/CupEgg");
            if (door != null)
            {
                door.SetActive(false);
            }

            dialogString = " 小企，你们的蛋，虾哥这就去抢回来！";
            dialogLabel.text = dialogString;
        }
        else if (GlobalDataManager.gameSetting.step == 2)
        {
            effect.SetActive(false);
            dialogObj.transform.localPosition = new Vector3(110, 123, 0);
            dialogString = "马上开启哥的英雄抢蛋之路！！";
            dialogLabel.text = dialogString;
        }
       
	}
	
	// Update is called once per frame
	void Update () {

        if (GlobalDataManager.gameSetting.step == 1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Only 3D colliders are hit by Physics.Raycast, so LeftDoor needs one.
                if (Physics.Raycast(ray, out hitInfo))
                {
                    GameObject model = hitInfo.collider.gameObject;
                    if (model.name.Equals("LeftDoor"))
                    {
                        theTutorialObj.SetActive(false);
                        GlobalDataManager.gameSetting.step = 2;
                    }
                }
            }
        }
        else if (GlobalDataManager.gameSetting.step == 2)
        {
            if (Input.anyKeyDown)
            {
                dialogObj.SetActive(false);
            }
        }

	}

    /// <summary>
    /// Builds a ping-pong iTween move named UpAndDown that goes to 0.1 below pos at speed 0.3,
    /// eased in and out, and ignores the time scale.
    /// </summary>
    Hashtable MoveToHashtable(Vector3 pos)
    {
        Hashtable hash = new Hashtable();
        hash.Add("name", "UpAndDown");
        hash.Add("easeType", iTween.EaseType.easeInOutSine);
        hash.Add("loopType", iTween.LoopType.pingPong);
        hash.Add("speed", 0.3f);
        hash.Add("position", new Vector3(pos.x, pos.y - 0.1f, pos.z));
        hash.Add("ignoretimescale", true);
        return hash;
    }
}
