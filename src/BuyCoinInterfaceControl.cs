/*
 * Controls a coin-purchase panel found as the child BuyCoinInterface, binding five buy buttons and
 * a close button in Awake. Setting ISShow stores the flag and asks AllUIManager to slide the panel
 * in or out, but only when the panel's active state differs from the flag. Sliding out names
 * SlideOutReady as a callback on this object, and that callback finishes the hide. Each buy button
 * forwards its own code to the ChinaMobileMM component on the AndroidSDKInterface object.
 */
using UnityEngine;

public class BuyCoinInterfaceControl : MonoBehaviour {
	
	GameObject buyCoinInterface;
	UIImageButton button_1;
	UIImageButton button_2;
	UIImageButton button_3;
	UIImageButton button_4;
	UIImageButton button_5;
	UIImageButton closeButton;
	bool isShow = false;
	AllUIManager uiManager;

	/// <summary>
	/// The setter always calls InterfaceShowControl, so setting a value that already matches the
	/// panel's state starts no animation.
	/// </summary>
	public bool ISShow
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
	
	void Awake(){
		uiManager = AllUIManager.getInstance();
		buyCoinInterface = this.transform.FindChild("BuyCoinInterface").gameObject;
		button_1 = buyCoinInterface.transform.FindChild("Sprite_01/Button_1").GetComponent<UIImageButton>();
		button_2 = buyCoinInterface.transform.FindChild("Sprite_02/Button_2").GetComponent<UIImageButton>();
		button_3 = buyCoinInterface.transform.FindChild("Sprite_03/Button_3").GetComponent<UIImageButton>();
		button_4 = buyCoinInterface.transform.FindChild("Sprite_04/Button_4").GetComponent<UIImageButton>();
		button_5 = buyCoinInterface.transform.FindChild("Sprite_05/Button_5").GetComponent<UIImageButton>();
		closeButton = buyCoinInterface.transform.FindChild("CloseButton").GetComponent<UIImageButton>();
		UIEventListener.Get(closeButton.gameObject).onClick = CloseButtonOnClick;
		UIEventListener.Get(button_1.gameObject).onClick = BuyCoinButtonOnClick;
		UIEventListener.Get(button_2.gameObject).onClick = BuyCoinButtonOnClick;
		UIEventListener.Get(button_3.gameObject).onClick = BuyCoinButtonOnClick;
		UIEventListener.Get(button_4.gameObject).onClick = BuyCoinButtonOnClick;
		UIEventListener.Get(button_5.gameObject).onClick = BuyCoinButtonOnClick;
	}
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void InterfaceShowControl(){
		if(isShow==true && buyCoinInterface.activeSelf==false){
			uiManager.InterfaceSlideIn(
				buyCoinInterface,
				null,
				true,
				null
				);
		}else if(isShow == false && buyCoinInterface.activeSelf == true){
			uiManager.InterfaceSlideOut(
				buyCoinInterface,
				"SlideOutReady",
				false,
				this.gameObject
				);
		}
	}
	/// <summary>
	/// Runs by name after the slide-out, hiding the panel and moving it back to the world origin so
	/// the slid-out offset does not remain.
	/// </summary>
	void SlideOutReady(){
		buyCoinInterface.SetActive(false);
		buyCoinInterface.transform.position = new Vector3(0f,0f,0f);
	}
	void CloseButtonOnClick(GameObject button){
		if(button == null){
			return;
		}
		ISShow = false;
	}
	void BuyCoinButtonOnClick(GameObject button){
		if(button==null){
			return;
		}
		string buyCoin = string.Empty;
		ChinaMobileMM mm = GameObject.Find("AndroidSDKInterface").GetComponent<ChinaMobileMM>();
		// Buttons are told apart by GameObject name, so the five need distinct names; a click that
		// matches none of them sends nothing.
		if(button.name==button_1.name)
		{
			mm.SendMessageToAndroid(5);
		}
		else if(button.name==button_2.name)
		{
			mm.SendMessageToAndroid(6);
		}
		else if(button.name==button_3.name)
		{
			mm.SendMessageToAndroid(7);
		}
		else if(button.name==button_4.name)
		{
			mm.SendMessageToAndroid(8);
		}
		else if(button.name==button_5.name)
		{
			mm.SendMessageToAndroid(9);
		}
	}
	bool SDK(int price){
		bool temp = true;
		return temp;
	}
}
