// Plain stand-in for NGUI's UIButton: a button that UICamera.Notify skips while isEnabled is false.
using UnityEngine;

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}
