/*
 * Runs the revive prompt found as the child RebornInterface. OK sends request 19 to the
 * ChinaMobileMM component on the AndroidSDKInterface object; the public RebornSuccess marks the
 * hero reborn, unpauses and slides the prompt out. Close hides the prompt at once and shows the
 * sibling failure screen instead.
 */
using UnityEngine;

public class RebornInterfaceControl : MonoBehaviour {
	private GameObject rebornInterface;

	private GameObject failureInterface;
	private FailureInterfaceControl control;

	private UIImageButton closeButton;
	
	private bool isShow;
	public bool IsShow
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

	private AllUIManager uiManager;

	void Start()
	{
		uiManager = AllUIManager.getInstance();
		rebornInterface = this.transform.FindChild("RebornInterface").gameObject;
		rebornInterface.SetActive(false);
		
		UIImageButton oKButton = rebornInterface.transform.FindChild("OKButton").GetComponent<UIImageButton>();
		closeButton = rebornInterface.transform.FindChild("CloseButton").GetComponent<UIImageButton>();
		
		UIEventListener.Get(oKButton.gameObject).onClick = this.RebornTheHero;
		UIEventListener.Get(closeButton.gameObject).onClick = this.CloseButton;
	}

	private void RebornTheHero(GameObject button)
	{
		ChinaMobileMM mm = GameObject.Find("AndroidSDKInterface").GetComponent<ChinaMobileMM>();
		mm.SendMessageToAndroid(19);
	}
	/// <summary>
	/// Close is disabled first so a click during the slide-out can't also hide the prompt and open
	/// the failure screen.
	/// </summary>
	public void RebornSuccess()
	{
		closeButton.isEnabled = false;
		GlobalDataManager.isReborn = true;
		GlobalDataManager.g_isPause = false;
		
		IsShow = false;
	}
	private void CloseButton(GameObject button)
	{
		// Deactivates directly rather than sliding, leaving isShow as it was; the failure screen
		// and its control are looked up under the parent on first use and cached.
		rebornInterface.SetActive(false);
		if (failureInterface == null)
		{
			failureInterface = this.transform.parent.FindChild("FailureInterface").gameObject;
		}
		if (control == null)
		{
			control = failureInterface.GetComponent<FailureInterfaceControl>();
		}
		control.ISShow = true;
	}

	private void InterfaceShowControl() {
		if (isShow == true && rebornInterface.activeSelf == false) {
			uiManager.InterfaceSlideIn(rebornInterface, string.Empty, true, null);
		}
		else if (isShow == false && rebornInterface.activeSelf == true) {
			uiManager.InterfaceSlideOut(rebornInterface, "SlideOutReady", false, this.gameObject);
		}
	}
	
	private void SlideOutReady () {
		rebornInterface.SetActive (false);
		// Re-enables Close, which RebornSuccess disabled, once the slide is over, so the next time
		// the prompt opens it can be closed.
		closeButton.isEnabled = true;
		rebornInterface.transform.localPosition = new Vector3 (0f, 0f, 0f);
	}
}
