// Plain stand-in for NGUI's UICamera: names the UI camera and delivers UI events (Notify) to objects.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour {
	static List<UICamera> active = new List<UICamera>();

	public static Camera mainCamera {
		get { return active.Count > 0 ? active[active.Count - 1].GetComponent<Camera>() : null; }
	}

	void OnEnable() {
		active.Add(this);
	}

	void OnDisable() {
		active.Remove(this);
	}

	public static void Notify(GameObject go, string funcName, object obj) {
		if (!go.activeInHierarchy) return;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return;
		UIImageButton imageButton = go.GetComponent<UIImageButton>();
		if (imageButton != null && !imageButton.isEnabled) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
