// Plain stand-in for NGUI's UIImageButton: a button that UICamera.Notify skips while isEnabled is false.
using UnityEngine;

public class UIImageButton : MonoBehaviour {
	public bool isEnabled = true;
}
