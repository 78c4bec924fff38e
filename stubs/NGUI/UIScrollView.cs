// Plain stand-in for NGUI's UIScrollView: Scroll moves the view's content along its axis (forward: left or up).
using UnityEngine;

public class UIScrollView : MonoBehaviour {
	public enum Movement {
		Horizontal,
		Vertical
	}

	const float unitsPerScroll = 800f;

	public Movement movement = Movement.Horizontal;

	public void Scroll(float delta) {
		Vector3 pos = transform.localPosition;
		if (movement == Movement.Horizontal) {
			pos.x -= delta * unitsPerScroll;
		} else {
			pos.y += delta * unitsPerScroll;
		}
		transform.localPosition = pos;
	}
}
