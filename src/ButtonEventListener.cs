/*
 * Binds a click handler to the pause button in Awake that sets the time scale to zero only if it
 * is exactly 1 and shows the hidden pause interface.
 */
using UnityEngine;

public class ButtonEventListener : MonoBehaviour {
	
	public UIImageButton pauseButton;
	public GameObject pauseInterface;
	// 按钮事件监听器
	void Start () {
		
	}
	void Update () {
		
	}
	
	void Awake(){
		UIEventListener.Get(pauseButton.gameObject).onClick = pauseButtonOnClick;
	}

	void pauseButtonOnClick(GameObject pauseButton){
			if(!pauseInterface.activeSelf){
			if(Time.timeScale==1.0f){
				Time.timeScale=0f;
			}
			pauseInterface.SetActive(true);
		}else{
			return;
		}
	}
}
