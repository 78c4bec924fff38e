/*
 * Pauses play and opens the prop-introduction dialog: OpenNewProp sets the global pause flag and
 * timeScale to 0, shows the ProhibitInterface blocker, instantiates IntroduceProp under UIPanel
 * and then hides this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewPropDialogControl : MonoBehaviour {
    [HideInInspector]
    public List<PropIntroduceData> NewPropList=new List<PropIntroduceData>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OpenNewProp()
    {
        Debug.Log("IntroduceProp");
		GlobalDataManager.g_isPause = true;
		Time.timeScale = 0.0f;
        // PKModeControl turns this same UIPanel/ProhibitInterface blocker off again when its
        // contest ends.
        UICamera.mainCamera.transform.FindChild("UIPanel/ProhibitInterface").gameObject.SetActive(true);
        GameObject obj_prefab = Resources.Load("Prefabs/UI/IntroduceProp") as GameObject;
        GameObject obj = Instantiate(obj_prefab) as GameObject;
        obj.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
        obj.transform.localScale = new Vector3(1, 1, 1);
        this.gameObject.SetActive(false);
    }
}
