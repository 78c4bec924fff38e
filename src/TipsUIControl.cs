/*
 * Shows a one-shot tip popup. The Text setter sizes the background and label to the text length.
 * Setting ISShow true waits DelayTime seconds and shows the panel through
 * AllUIManager.DynamicShow. WaitSeconds hides it one second later, and ChangeScaleReady then
 * destroys the whole object.
 */
using UnityEngine;
using System.Collections;

public class TipsUIControl : MonoBehaviour {

	private GameObject tipPanel;
	private UILabel tipsLabel;
	private GameObject backGroudSprite;
	private Vector3 oldScale;
	private Vector3 oldScale_Sprite;


	private float delayTime;
	public float DelayTime
	{
		get
		{
			return delayTime;
		}
		set
		{
			delayTime = value;
		}
	}

	private bool isShow;
	public bool ISShow
	{
		get
		{
			return isShow;
		}
		set
		{
			isShow = value;
			// Setting true schedules a show after delayTime, so DelayTime must be set before it.
			if (isShow)
				StartCoroutine(WaitForShow(delayTime));
		}
	}
	
	private string text="金币不足 请购买";
	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
			// tipsLabel is assigned in Awake, so Text must be set after Awake has run.
			SelfAdaption(text);
			tipsLabel.text = text;
		}
	}

	AllUIManager uimanager;

	void Awake()
	{
		tipPanel = transform.FindChild("TipPanel").gameObject;
		tipPanel.SetActive(false);
		tipsLabel = transform.FindChild("TipPanel/TipsLabel").GetComponent<UILabel>();
		oldScale = tipPanel.transform.localScale;
		backGroudSprite = transform.FindChild ("TipPanel/Sprite").gameObject;
		oldScale_Sprite = backGroudSprite.transform.localScale;
	}



	
	void Update () {
	
	}

	/// <summary>
	/// 显示提示信息
	/// </summary>
	private void ShowTips()
	{
		if (uimanager == null)
			uimanager = AllUIManager.getInstance();
		uimanager.DynamicShow(tipPanel, false, "WaitSeconds",gameObject);
	}

	/// <summary> 
	/// 相当于现实的时间
	/// </summary>
	/// <returns>The seconds.</returns>
	private IEnumerator WaitSeconds()
	{
		yield return new WaitForSeconds(1.0f);
		uimanager.DynamicDisplay(tipPanel, false, "ChangeScaleReady",gameObject);
	}

	private IEnumerator WaitForShow(float time)
	{
		yield return new WaitForSeconds (time);
		ShowTips ();
	}

	/// <summary>
	/// Changes the scale ready.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void ChangeScaleReady(GameObject obj)
	{
		// Destroys the whole tip object, so each instance shows only once.
		Destroy(gameObject);
	}

	/// <summary>
	/// Selfs the adaption.
	/// </summary>
	/// <param name="newString">New string.</param>
	private void SelfAdaption(string newString)
	{
		float changeValue;
		// Width scale is length/8 up to 8 characters and length/9.5 beyond. For example, 4
		// characters give 0.5 (label width 144), 19 give 2.0 (width 576), and 9 give about 0.95.
		if (newString.Length <= 8) {
			 changeValue = (float)newString.Length/8f;
		} else {
			 changeValue = (float)newString.Length/9.5f;
		}
		backGroudSprite.transform.localScale = new Vector3 (changeValue*oldScale_Sprite.x,oldScale_Sprite.y,oldScale_Sprite.z);
		tipsLabel.GetComponent<UIWidget> ().SetDimensions((int)(changeValue* 288), 40);
	}
}
