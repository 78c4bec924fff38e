/*
 * Swings the object back and forth about its local Y axis unless the game is paused or isCatching
 * is set. The direction reverses based on the object's local X Euler angle.
 */
using UnityEngine;

public class GameObjectRotate : MonoBehaviour {

    public float rotateSpeed = 40f;
    float startAngle = 0;
    public bool isCatching = false;

    int leftToRight = 1;//-1向左，1向右
    public float MaxLeftAngle;
    public float MaxRightAngle;
    float curAngleTo;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        if (!isCatching && !GlobalDataManager.g_isPause)
        {
            GetRotateDirection();
            // Turns 1.5 × rotateSpeed degrees per second, which is 60 at the default of 40.
            transform.Rotate(new Vector3(0,leftToRight * 1.5f * Time.deltaTime * rotateSpeed,0));
        }
	}

    void GetRotateDirection()
    {
        // Direction flips to -1 once X is above 90 and at most 280. It flips back to 1 once X is
        // from 80 to 180.
        if (leftToRight == 1)
        {
            if (transform.localEulerAngles.x <= 280)
            {
                if (transform.localEulerAngles.x > 90)
                {
                    leftToRight = -1;
                }
            }
        }
        else
        {
            if (transform.localEulerAngles.x >= 80 && transform.localEulerAngles.x <= 180)
            {
                leftToRight = 1;
            }
        }
    }
}
