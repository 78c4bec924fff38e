using UnityEngine;

// Destroys its object when TimeElapse seconds have run out (whac-a-mole figures).
public class TimerKiller : MonoBehaviour {

	public float TimeElapse;

	void Update() {
		TimeElapse -= Time.deltaTime;
		if (TimeElapse <= 0) {
			Destroy(gameObject);
		}
	}
}
