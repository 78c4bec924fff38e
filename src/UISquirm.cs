/*
 * Gives its own GameObject a looping punch-scale at start, squeezing x and stretching y by half a
 * unit with a bounce ease every four seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class UISquirm : MonoBehaviour
{
	public Vector3 amount = new Vector3 (-0.5f,0.5f,0f);
	public float delayTime = 0.1f;
	private Hashtable ht;
	
	void Start()
	{
		// The empty method name leaves out any completion callback.
		iTween.PunchScale(gameObject, InterfaceMoveHashtable(amount, string.Empty));
	}
	
	void Update()
	{
		
	}
	
	private Hashtable InterfaceMoveHashtable(Vector3 amount,string onCompleteMethod)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("easeType", iTween.EaseType.easeOutBounce);
		// The loop type makes the punch repeat for as long as the object exists.
		hashtable.Add("loopType", iTween.LoopType.loop);
		hashtable.Add("amount", amount);
		hashtable.Add("time", 4f);
		if(!String.IsNullOrEmpty(onCompleteMethod))
		{
			hashtable.Add("oncomplete", onCompleteMethod);
			hashtable.Add("oncompletetarget", gameObject);
		}
		hashtable.Add("ignoretimescale", true);
		return hashtable;
	}
}
