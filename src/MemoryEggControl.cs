/*
 * Sets up a memory-egg round. The required count comes from a per-level table. Setting
 * IsFinishShow moves the round from its ShowEgg child to its SelectEgg child and hands the egg
 * list across.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Memory egg control.
/// </summary>
public class MemoryEggControl : MonoBehaviour {

    public int NeedFinishCount = 5;
    /// <summary>
    /// Holds one count per level id, 32 entries. For example, id 3 gives 6, and ids outside 0 to 31
    /// throw on lookup.
    /// </summary>
    int[] targetCountArray = new int[] {5,5,5,6,6,6,6,6,6,6,7,7,7,7,7,7,7,7,7,7,8,8,8,8,8,9,9,9,9,10,10,10 };
    private bool isFinishShow = false;
    public bool IsFinishShow
    {
        get { return isFinishShow; }
        set
        {
            isFinishShow = value;
            // Any assignment, even false, switches scenes.
            ChangeScene();
        }
    }

    void Awake()
    {
        NeedFinishCount = targetCountArray[GlobalDataManager.gCurCensorshipId];

        transform.FindChild("ShowEgg/AllLabel/StartTips/Value").GetComponent<UILabel>().text = NeedFinishCount + "";
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    //切换场景
    void ChangeScene()
    {
        List<int> AllEggList=  transform.FindChild("ShowEgg").gameObject.GetComponent<MemoryEggShowEggControl>().AllEggList;
        transform.FindChild("ShowEgg").gameObject.SetActive(false);
        transform.FindChild("SelectEgg").gameObject.SetActive(true);
        transform.FindChild("SelectEgg").gameObject.GetComponent<MemoryEggSelEggControl>().AllEggList=AllEggList;

    }


}
