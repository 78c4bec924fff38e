using UnityEngine;

public class SpiralObjectControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Moves 0.1 units right and turns 2 degrees each fixed tick, so speed depends on the fixed
    /// timestep.
    /// </summary>
    void FixedUpdate()
    {

        transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
        transform.RotateAround(Vector3.forward, 2f * Mathf.Deg2Rad);


    }
}
