/*
 * Shows a prop introduction panel that steps through GlobalDataManager.PropIntroduceDataList one
 * entry at a time. For each entry it fills the name, description, attack and level labels and
 * turns on the icon matching the prop's name. When the list is null or empty the panel closes at
 * once. Closing clears the list, resumes time and the game state, hides the blocking
 * ProhibitInterface sibling and destroys the panel. On the last entry the Next button is swapped
 * for Close.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Introduce prop panel control.
/// </summary>
public class IntroducePropControl : MonoBehaviour
{
    public UILabel atkValueLabel, cdValueLabel,nameLabel,introduceLabel;
    public GameObject jiZiObj;
    /// <summary>
    /// Position in PropIntroduceDataList of the entry currently shown.
    /// </summary>
    private int index = 0;

    void Start()
    {
        if (GlobalDataManager.PropIntroduceDataList != null && GlobalDataManager.PropIntroduceDataList.Count > 0)
        {
            index = 0;
            resetPanel(GlobalDataManager.PropIntroduceDataList[index]);
            // With a single entry, the first entry is also the last, so Close replaces Next right
            // away.
            if (GlobalDataManager.PropIntroduceDataList.Count - 1 <= index)
            {
                transform.FindChild("Prop/Close").gameObject.SetActive(true);
                transform.FindChild("Prop/Next").gameObject.SetActive(false);
            }
        }
        else
        {
            // Missing or empty data closes the panel without showing any entry.
            Close();
        }

    }

	// Update is called once per frame
	void Update ()
    {
	   
	}
    void Close()
    {
        // Empties the shared list so its entries are not shown again from it.
        GlobalDataManager.PropIntroduceDataList.Clear();
        GlobalDataManager.g_isPause = false;
        // Restores normal time along with clearing g_isPause and returning the UI state to Gaming.
        Time.timeScale = 1;
        UICamera.mainCamera.transform.GetComponentInChildren<AllUIManager>().CurrentGameState = AllUIManager.GameState.Gaming;
        transform.gameObject.transform.parent.FindChild("ProhibitInterface").gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }

    private void nextProp() {
        // Precondition: index must not already be at the last entry. Hiding Next once the last
        // entry is shown keeps that true.
        index++;
        resetPanel(GlobalDataManager.PropIntroduceDataList[index]);
        if (GlobalDataManager.PropIntroduceDataList.Count - 1 <= index) {
            transform.FindChild("Prop/Close").gameObject.SetActive(true);
            transform.FindChild("Prop/Next").gameObject.SetActive(false);
        }
    }

   
    private	static Dictionary<string, int> dh;

	void resetPanel(PropIntroduceData propdata)
	{
		// A null entry leaves the panel as it was.
		if(propdata==null)
		{
			return;
		}
		Debug.Log("resetPanel"+propdata.Introduce);
		// Hides PropIcon1 through PropIcon15, so afterwards exactly one icon is visible, or none
		// for an unmatched name.
		for(int i=1;i<16;i++)
		{
			transform.FindChild("Prop/PropIcon"+i).gameObject.SetActive(false);
		}
		introduceLabel.text=propdata.Introduce;
		nameLabel.text=propdata.Name;
		// The icon is chosen by the prop's name, and icon numbers do not follow the case order.
		// The first three cases show attack 0 with a fixed cooldown text and hide jiZiObj. The
		// rest show atkWorth in the attack label and level in the cooldown label, and show
		// jiZiObj. A name with no case leaves every icon hidden and keeps the previous entry's
		// value labels and jiZiObj state.
		switch(propdata.Name)
		{
			
		case "宝箱":
			transform.FindChild("Prop/PropIcon1").gameObject.SetActive(true);
			atkValueLabel.text="0";
			cdValueLabel.text="未知";
			jiZiObj.SetActive(false);
			break;
		case "炸蛋":
			transform.FindChild("Prop/PropIcon3").gameObject.SetActive(true);
			atkValueLabel.text="0";
			cdValueLabel.text="??";
			jiZiObj.SetActive(false);
			break;
		case "海贝":
			transform.FindChild("Prop/PropIcon2").gameObject.SetActive(true);
			atkValueLabel.text="0";
			cdValueLabel.text="??";
			jiZiObj.SetActive(false);
			break;
	


		case "珍珠":
			transform.FindChild("Prop/PropIcon9").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "海螺":
			transform.FindChild("Prop/PropIcon4").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "海星":
			transform.FindChild("Prop/PropIcon5").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "小石头":
			transform.FindChild("Prop/PropIcon6").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "中石头":
			transform.FindChild("Prop/PropIcon7").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "大石头":
			transform.FindChild("Prop/PropIcon8").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;


		case "星海蛋":
			transform.FindChild("Prop/PropIcon10").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "火焰蛋":
			transform.FindChild("Prop/PropIcon11").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "粉彩蛋":
			transform.FindChild("Prop/PropIcon13").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "碧绿蛋":
			transform.FindChild("Prop/PropIcon12").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "黄金蛋":
			transform.FindChild("Prop/PropIcon14").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		case "贝壳":
			transform.FindChild("Prop/PropIcon15").gameObject.SetActive(true);
			atkValueLabel.text=propdata.atkWorth+"";
			cdValueLabel.text=propdata.level+"";
			jiZiObj.SetActive(true);
			break;
			
            
		}





	
	}
	   
}
