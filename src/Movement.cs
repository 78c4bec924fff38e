using UnityEngine;

// Steps an object along or around a local axis by speed per second of the current step.
public class Movement {
	private static Movement instance;

	public static Movement getInstance() {
		if (instance == null) {
			instance = new Movement();
		}
		return instance;
	}

	public void move(GameObject obj, Vector3 dir, float speed) {
		obj.transform.Translate(dir * speed * Time.deltaTime);
	}

	public void rotation(GameObject obj, Vector3 axis, float speed) {
		obj.transform.Rotate(axis * speed * Time.deltaTime);
	}
}
