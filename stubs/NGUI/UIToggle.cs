// Plain stand-in for NGUI's UIToggle: a click flips the value; toggles of one group under the same parent keep one on.
using UnityEngine;

public class UIToggle : MonoBehaviour {
	public int group;
	bool mValue;

	public bool value {
		get { return mValue; }
		set {
			mValue = value;
			if (value && group != 0 && transform.parent != null) {
				foreach (UIToggle other in transform.parent.GetComponentsInChildren<UIToggle>(true)) {
					if (other != this && other.group == group) other.mValue = false;
				}
			}
		}
	}

	void OnClick() {
		if (enabled && (group == 0 || !mValue)) value = !mValue;
	}
}
