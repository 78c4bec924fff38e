/*
 * Drives a fish that loops around two circles 25 units apart and darts away from a hit point.
 * Start plays the looping move animation at half speed and places the left circle's centre R units
 * right of the fish, the right centre 25 units further on, and entry points beside each. Update
 * turns the fish around the active centre until its z angle leaves a set range, then a tween named
 * MonsterMove carries it to the other circle, and that tween's oncomplete callback sets the
 * heading and resumes circling. When runaway is set and the hit is near, circling stops and the
 * fish flees; returnBack then brings it to the left circle.
 */
using UnityEngine;
using System.Collections;

public class SpecialFishControl : MonoBehaviour {

    Animation ani;

    [HideInInspector]
    public bool runaway;
    /// <summary>
    /// isLeftCircle and isRightCircle select which centre Update turns around; both are false while
    /// a tween is moving the fish.
    /// </summary>
    private bool isRightCircle = false;
    /// <summary>
    /// Radius used only in Start to place the centres and entry points.
    /// </summary>
    private float R = 3;
    private Vector3 CircleLeftR = new Vector3(0, 0, 0);
    private Vector3 CircleLeftUp = new Vector3(0, 0, 0);
    private Vector3 CircleLeftDown = new Vector3(0, 0, 0);
    private Vector3 CircleRightR = new Vector3(0, 0, 0);
    private Vector3 CircleRightUp = new Vector3(0, 0, 0);
    private Vector3 CircleRightDown = new Vector3(0, 0, 0);

    [HideInInspector]
    public Vector3 hitposition = new Vector3(0, 0, 0);

    private bool isLeftCircle = true;
	// Use this for initialization
	void Start () {
        Application.runInBackground = true;
        this.ani = transform.GetComponent<Animation>();
        this.ani.Play("move");
        ani["move"].speed = ani["move"].speed * 0.5f;
        ani.wrapMode = WrapMode.Loop;

        CircleLeftR = new Vector3(transform.position.x + R, transform.position.y, transform.position.z);
        CircleLeftUp = new Vector3(CircleLeftR.x - R * Mathf.Sin(60), CircleLeftR.y - R * Mathf.Cos(60), CircleLeftR.z);
        CircleLeftDown = new Vector3(CircleLeftR.x - R * Mathf.Sin(60), CircleLeftR.y + R * Mathf.Cos(60), CircleLeftR.z);

        CircleRightR = new Vector3(CircleLeftR.x + 25, CircleLeftR.y, CircleLeftR.z);
        CircleRightUp = new Vector3(CircleRightR.x + R * Mathf.Sin(60), CircleRightR.y - R * Mathf.Cos(60), CircleRightR.z);
        CircleRightDown = new Vector3(CircleRightR.x + R * Mathf.Sin(60), CircleRightR.y + R * Mathf.Cos(60), CircleRightR.z);
	}
	
	// Update is called once per frame
	void Update () {

        if (GlobalDataManager.g_isPause)
        {
            return;
        }

        if (runaway)
        {
            runaway = false;
            Vector3 hit = hitposition;
            float x_value = Mathf.Pow((hit.x - transform.position.x), 2);
            float y_value = Mathf.Pow((hit.y - transform.position.y), 2);
            float distance = Mathf.Sqrt(x_value + y_value);

            // The distance is measured in x and y only; hits 5 or more units away are ignored.
            if (Mathf.Abs(distance) < 5)
            {
                isLeftCircle = false;
                isRightCircle = false;
                Debug.Log("on fish way");
                // Cancels whichever MonsterMove tween is running so it cannot carry on to its
                // callback.
                iTween.StopByName(this.gameObject, "MonsterMove");


                Vector3 d = new Vector3(transform.position.x - hit.x, transform.position.y - hit.y, 0);
                // Heading is the angle between world up and the hit-to-fish direction; acos gives
                // only 0 to 180, so the hit's side chooses 360 minus it. A hit directly below the
                // fish gives a cosine of 1 and an angle of 0.
                float cosAngle = Vector3.Dot(Vector3.up, d.normalized);

                if ((hit.x - transform.position.x) < 0)
                {
                    transform.eulerAngles = new Vector3(0, 0, 360 - Mathf.Acos(cosAngle) * Mathf.Rad2Deg);
                }
                else
                {
                    transform.eulerAngles = new Vector3(0, 0, Mathf.Acos(cosAngle) * Mathf.Rad2Deg);
                }

                // The target is the hit mirrored through the fish: with the fish at (0,0) and the
                // hit at (3,0), it flees to (−3,0).
                Vector3 target = new Vector3(2 * transform.position.x - hit.x, 2 * transform.position.y - hit.y, transform.position.z);
                Hashtable hash = GetHashTableBySpeed(10f, target);
                hash.Add("oncomplete", "returnBack");
                iTween.MoveTo(this.gameObject, hash);
            }
        }

        if (isLeftCircle && Time.timeScale != 0)
        {
            // The fish circles while its z angle is at least 240 or at most 122, turning 0.5
            // degrees per frame; on entering the gap it snaps to 240 and takes a 6-second tween to
            // the right circle.
            if (transform.eulerAngles.z >= 240 || transform.eulerAngles.z <= 122)
            {
                transform.RotateAround(CircleLeftR, Vector3.back, 0.5f);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 240);
                isLeftCircle = false;
        
                Hashtable hash = GetHashTableByTime(6f, CircleRightDown);
                hash.Add("oncomplete", "rightCircle");
                iTween.MoveTo(this.gameObject, hash);
            }
        }

        if (isRightCircle && Time.timeScale != 0)
        {
            // The right loop uses the range of at least 240 or at most 120 and snaps to 120 before
            // heading back left.
            if (transform.eulerAngles.z >= 240 || transform.eulerAngles.z <= 120)
            {
                transform.RotateAround(CircleRightR, Vector3.forward, 0.5f);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 120);
                isRightCircle = false;

               
                Hashtable hash = GetHashTableByTime(6f, CircleLeftDown);
                hash.Add("oncomplete", "LeftCircle");
                iTween.MoveTo(this.gameObject, hash);
            }
        }
	}

    void rightCircle()
    {
        // 252 lies inside the right loop's range, so circling resumes at once.
        transform.eulerAngles = new Vector3(0, 0, 252);
        isRightCircle = true;
    }

    void LeftCircle()
    {
        // 108 lies inside the left loop's range of at most 122.
        transform.eulerAngles = new Vector3(0, 0, 108);
        isLeftCircle = true;
    }

    /// <summary>
    /// Points the fish at the left circle's entry point; the sign test is reversed from Update
    /// because the direction here runs from the fish to the target.
    /// </summary>
    void returnBack()
    {
        Vector3 d = new Vector3(CircleLeftDown.x - transform.position.x, CircleLeftDown.y - transform.position.y, 0);
        float cosAngle = Vector3.Dot(Vector3.up, d.normalized);

        if ((CircleLeftDown.x - transform.position.x) > 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 360 - Mathf.Acos(cosAngle) * Mathf.Rad2Deg);
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 0, Mathf.Acos(cosAngle) * Mathf.Rad2Deg);
        }
        Debug.Log(Mathf.Acos(cosAngle) * Mathf.Rad2Deg);

        Hashtable hash = GetHashTableByTime(6f, CircleLeftDown);
        hash.Add("oncomplete", "continueCircle");
        iTween.MoveTo(this.gameObject, hash);
    }

    void continueCircle()
    {
        transform.eulerAngles = new Vector3(0, 0, 120);
        isLeftCircle = true;
    }


    /// <summary>
    /// Both builders name the tween MonsterMove so that StopByName can cancel it; this one fixes
    /// the duration and the other fixes the speed.
    /// </summary>
    Hashtable GetHashTableByTime(float time, Vector3 targetPosition)
    {
        Hashtable hash = new Hashtable();
        hash.Add("name", "MonsterMove");
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("position", targetPosition);
        hash.Add("loopType", iTween.LoopType.none);
        hash.Add("time", time);
        return hash;
    }

    Hashtable GetHashTableBySpeed(float speed, Vector3 targetPosition)
    {
        Hashtable hash = new Hashtable();
        hash.Add("name", "MonsterMove");
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("position", targetPosition);
        hash.Add("loopType", iTween.LoopType.none);
        hash.Add("speed", speed);
        return hash;
    }
}
