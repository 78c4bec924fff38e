using UnityEngine;

// Sits on a camera and moves it so that the world follows a press-and-drag on the screen.
public class Dragger : MonoBehaviour {
	private bool pressed;

	public void Press(bool isPressed) {
		pressed = isPressed;
	}

	public void Drag(Vector2 delta) {
		if (pressed) {
			Camera cam = GetComponent<Camera>();
			Vector3 offset = cam.ScreenToWorldPoint(delta) - cam.ScreenToWorldPoint(Vector3.zero);
			transform.position -= offset;
		}
	}
}
