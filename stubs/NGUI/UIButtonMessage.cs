// Plain stand-in for NGUI's UIButtonMessage: on click, sends functionName to target (default: its own object) with its object as argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick() {
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
