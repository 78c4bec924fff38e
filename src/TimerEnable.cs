using UnityEngine;

// Hides its object TimeSpan seconds after TimeSpan is set (dialog bubbles).
public class TimerEnable : MonoBehaviour {

	public float TimeSpan;

	void Update() {
		if (TimeSpan > 0) {
			TimeSpan -= Time.deltaTime;
			if (TimeSpan <= 0) {
				gameObject.SetActive(false);
			}
		}
	}
}
