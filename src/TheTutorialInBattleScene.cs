/*
 * Steps a dialog panel through a short scripted exchange. Each press of the continue button shows
 * the next line with either the hero or the monster portrait, and the last step hides the panel.
 */
using UnityEngine;

public class TheTutorialInBattleScene : MonoBehaviour {

    private GameObject tutoriaSprite;
    private UILabel dialogUILabel;
    private UIImageButton continueButton;

    private GameObject heroObj;
    private GameObject monsterObj;


    private int stepIndex = 0;
	// Use this for initialization
	void Start () {
        // These child paths must exist under this object, or the lookups fail when Start runs.
        tutoriaSprite = transform.FindChild("TutoriaSprite").gameObject;
        dialogUILabel = transform.FindChild("TutoriaSprite/DialogLabel").GetComponent<UILabel>();
        continueButton = transform.FindChild("TutoriaSprite/ContinueButton").GetComponent<UIImageButton>();

        heroObj = transform.FindChild("TutoriaSprite/HeroSprite").gameObject;
        monsterObj = transform.FindChild("TutoriaSprite/MonsterSprite").gameObject;


        UIEventListener.Get(continueButton.gameObject).onClick = ContinueButtonOnClick;

        // Called directly once so the first line appears without a click.
        ContinueButtonOnClick(continueButton.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}


    /// <summary>
    /// stepIndex advances on every call; after step 3 the panel is hidden, and any later call
    /// leaves the label blank through the default case.
    /// </summary>
    void ContinueButtonOnClick(GameObject button)
    {
        string dialogString = string.Empty;

        switch (stepIndex)
        {
            case 0:
                dialogString = "你丫要是赶快把蛋交出来，哥还能饶你不死！";
                heroObj.SetActive(true);
                monsterObj.SetActive(false);
                break;

            case 1:
                dialogString = "就你这口气，爷就是不交，有本事你就过来拿吧！";
                heroObj.SetActive(false);
                monsterObj.SetActive(true);
                break;

            case 2:
                dialogString = "虾兄，不用跟他废话，赶紧抓多点好宝贝赋予我能量，直接秒掉这鸟人！";
                heroObj.SetActive(true);
                monsterObj.SetActive(false);
                break;

            case 3:
                dialogString = "你丫要是赶快把蛋交出来，哥还能饶你不死！";
                heroObj.SetActive(true);
                monsterObj.SetActive(false);
                tutoriaSprite.SetActive(false);
                break;

            default:
                break;
        }

        dialogUILabel.text = dialogString;
        stepIndex++;
    }
}
