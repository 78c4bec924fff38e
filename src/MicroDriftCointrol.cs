/*
 * Makes an object wobble around a nearby pivot. Start places the pivot 5 to 9 units away on x and
 * y, each in a random direction, and Update turns the object around it on two axes, swapping
 * direction every two seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class MicroDriftCointrol : MonoBehaviour
{

    private Vector3 sPos;
    private Vector3 OrPostion;
    float f_time = 1f;
    int t = 1;
    System.Random random = new System.Random();
    int[] intArray = new int[2] { -1, 1 };
    // Use this for initialization
    void Start()
    {
        // Next(5, 10) returns 5 to 9. The signs come from the -1 and 1 entries of intArray.
        int offsetX = random.Next(5, 10);
        int offsetY = random.Next(5, 10);
        int[] signX = Utils.random(intArray, 1);
        int[] signY = Utils.random(intArray, 1);



        OrPostion = new Vector3(this.transform.position.x - offsetX * signX[0], this.transform.position.y - (offsetY * signY[0]), this.transform.position.z);

        // The vector from the pivot to the object, also used as a rotation axis in Update.
        sPos = this.transform.position - OrPostion;

        Hashtable ht = GetHashTableByDegrees(sPos, 0.5f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        // f_time starts at 1, so the first swap comes after one second and each later swap after
        // two.
        if (f_time < 0)
        {
            f_time = 2f;
            t = t * -1;
        }
        else
        {
            f_time -= Time.deltaTime;
        }

        // Turns one degree per second about the back axis and ten degrees per second about sPos.
        // Both reverse when t flips.
        this.transform.RotateAround(OrPostion, Vector3.back * t, 1 * Time.deltaTime);
        this.transform.RotateAround(OrPostion, sPos * t, 10 * Time.deltaTime);
    }

    private Hashtable GetHashTableByDegrees(Vector3 v, float degreesY, float time)
    {
        Hashtable ht = new Hashtable();

        ht.Add("easeType", iTween.EaseType.linear);
        // With time 1 this gives 5 to 9, so the tween time is 0.5 to 0.9 seconds.
        float rTime = random.Next(5, (int)time * 10);

        ht.Add("x", v.x);
        ht.Add("y", v.y);
        ht.Add("z", v.z);
        ht.Add("loopType", iTween.LoopType.pingPong);
        float oX = this.transform.rotation.w * this.transform.rotation.x * 360;
        float oY = this.transform.rotation.w * this.transform.rotation.y * 360;

        ht.Add("rotation", new Vector3(v.x, v.y, v.z));
        ht.Add("time", rTime / 10);

        return ht;

    }

    private Hashtable GetHashTableByType(float time, Vector3 targetPosition)
    {
        Hashtable ht = new Hashtable();

        ht.Add("easeType", iTween.EaseType.linear);

        ht.Add("position", targetPosition);
        ht.Add("loopType", iTween.LoopType.pingPong);
        ht.Add("time", time);

        return ht;
    }

}
