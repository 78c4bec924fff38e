// Plain stand-in for NGUI's UISprite: a sprite name and a fill amount kept between 0 and 1.
using UnityEngine;

public class UISprite : UIWidget {
	public string spriteName;
	float mFillAmount = 1f;

	public float fillAmount {
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
