/*
 * Once other code sets the static isCountDown, shows the child objects Three, Two and One in turn,
 * about one second each, with a punch-scale. Each step also shrinks this object by 0.4 on x and y
 * from its starting scale of 4. showTimeSpan times each step and currentCount picks the child;
 * isCountDown is cleared after the last one.
 */
using UnityEngine;

public class CountDownControl : MonoBehaviour {

	bool startTimer;

	public static bool isCountDown=false;

	Transform trans;
	
	bool isInitPos=false;
	
	int currentCount;

	string[] countDownNames=new string[]{"Three","Two","One"};

	// Use this for initialization
	void Start () {
		transform.localScale=maxScal;
	}

	void Update()
	{
		if(isCountDown)
		{
			CountDown();
		}
		
		print(isCountDown);
	}

	Vector3 maxScal=new Vector3(4,4,1);
	
	float showTimeSpan=1;
	
	float speedx=0.4f;
	
	void CountDown()
	{
		if(isInitPos==false)
		{
			isInitPos=true;
			transform.localScale=maxScal;
		}
		if(startTimer==false)
		{
			startTimer=true;
			ShakeByCurrentCount();
		}else
		{
			if(showTimeSpan<0)
			{
				showTimeSpan=1;
				trans.gameObject.SetActive(false);
				currentCount++;
				// Indices run from 0 to 2, so the countdown ends when currentCount reaches 3.
				if(currentCount>countDownNames.Length-1)
				{
					isCountDown=false;
					showTimeSpan=1;
				}
				else
				{
					ShakeByCurrentCount();
				}
			}
			else
			{
				showTimeSpan-=Time.deltaTime;
			}
		}
	}
	

	
	/// <summary>
	/// 背景倒数动画
	/// </summary>
	void ShakeByCurrentCount()
	{
		trans=this.transform.FindChild(countDownNames[currentCount]);
		trans.gameObject.SetActive(true);
		iTween.PunchScale(trans.gameObject,new Vector3(0.2f,0.2f,1f),0.8f);
		Shake();
	}
	
	void Shake()
	{
		if(this.transform.localScale.x>1)
		{
			this.transform.localScale=new Vector3(this.transform.localScale.x-speedx,this.transform.localScale.y-speedx,this.transform.localScale.z);
		}else
		{						
			isInitPos=false;
			currentCount=0;
			iTween.PunchScale(this.gameObject,new Vector3(0.2f,0.2f,1f),0.8f);
		}
	}
}
