// Plain stand-in for NGUI's UIProgressBar: a value kept between 0 and 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour {
	float mValue = 1f;

	public float value {
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
