/*
 * Drives a quit-confirmation panel found as the child QuitInterface, hidden once Start has wired
 * its buttons. Setting ISShow slides the panel in or out through the shared AllUIManager; Quit
 * ends the application, Continue sets ISShow to false, and SlideOutReady deactivates the panel
 * once the slide-out is done.
 */
using UnityEngine;

public class QuitInterfaceControl : MonoBehaviour {

	private GameObject quitInterface;

	private UIImageButton quitButton;
	private UIImageButton continueButton;

	private bool isShow;
	public bool ISShow {
		get {
			return isShow;
		}
		set {
			isShow = value;
			InterfaceShowControl ();
		}
	}

	private AllUIManager uiManager;

	// Use this for initialization
	void Start () {
		uiManager = AllUIManager.getInstance ();
		quitInterface = this.transform.FindChild ("QuitInterface").gameObject;
		quitInterface.SetActive (false);

		quitButton = quitInterface.transform.FindChild ("QuitButton").GetComponent<UIImageButton>();
		continueButton = quitInterface.transform.FindChild ("ContinueButton").GetComponent<UIImageButton>();
		
		UIEventListener.Get (quitButton.gameObject).onClick = QuitApplication;
		UIEventListener.Get (continueButton.gameObject).onClick = ContinueButtonOnClick;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void QuitApplication(GameObject button) {
		if (button == null)
		{
			return;
		}
		Application.Quit ();
	}

	private void ContinueButtonOnClick(GameObject button) {
		if (button == null)
		{
			return;
		}
		ISShow = false;
	}

	private void InterfaceShowControl() {
		// Acts only when the wanted state differs from the panel's active flag, so setting ISShow
		// to its current value starts no second slide.
		if (isShow == true && quitInterface.activeSelf == false) {
			uiManager.InterfaceSlideIn(quitInterface, null, true);
		}
		else if (isShow == false && quitInterface.activeSelf == true) {
			uiManager.InterfaceSlideOut(quitInterface, "SlideOutReady", false, this.gameObject);
		}
	}
	
	private void SlideOutReady () {
		quitInterface.SetActive (false);
		// Puts the panel back at the world origin after the slide, ready for the next slide-in.
		quitInterface.transform.position = new Vector3 (0f, 0f, 0f);
	}

}
