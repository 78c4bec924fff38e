/*
 * Runs a timed tap contest between the objects tagged Hero and Monster. FixedUpdate first counts
 * down about two seconds, then moves both to the centre and switches to MinusPercent, which drains
 * the hero bar into the enemy bar each fixed step while AddButton taps push it back. A full hero
 * bar wins; an empty hero bar or the nine-second timer running out loses. Either ending hides the
 * other UI and shows the result, and one second later DefeatTheEnemy or DefeatByEnemy restores
 * both characters, spawns FinishMinPlay and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class PKModeControl : MonoBehaviour
{
    private GameObject PKUI;
    private UIProgressBar heroProgressBar;
    private UIProgressBar enemyProgressBar;
    private UIImageButton addButton;
    private UILabel countDownLabel;
    private float percentPerTime;
    private bool canMinus = true;
	private bool canAdd = true;
    private float timeSpan = 9.0f;

    private bool isShow;

    public GameObject fingerObj;

    public bool ISShow
    {
        get
        {
            return isShow;
        }
        set
        {
            // Showing resets the nine-second timer and both bars to 0.5; hiding only deactivates
            // PKUI, and neither case resets canAdd, canMinus or the countdown.
            isShow = value;
            if (isShow)
            {
                PKUI.SetActive(true);
                timeSpan = 9.0f;
                heroProgressBar.value = 0.5f;
                enemyProgressBar.value = 0.5f;
            }
            else
            {
                PKUI.SetActive(false);
            }
        }
    }
	private PKMonsterControl pkMonsterControl;
	private PKHeroControl pkHeroControl;
	/// <summary>
	/// Positions both characters are put back to once the contest ends.
	/// </summary>
	public Vector3 heroPosition=new Vector3(-12.5f,-14f,-10f);
	public Vector3 monsterPosition=new Vector3(13.8f,-14f,-10f);
	private bool isCountDown=true;
	private float countTimeSpan=3.0f;
	private UILabel timeCountDown=new UILabel();
	void Awake()
	{
        PKUI = transform.FindChild("PKMode").gameObject;
        heroProgressBar = PKUI.transform.FindChild("HeroSprite/HeroProgressBar").GetComponent<UIProgressBar>();
        enemyProgressBar = PKUI.transform.FindChild("EnemySprite/EnemyProgressBar").GetComponent<UIProgressBar>();
		addButton = PKUI.transform.FindChild("AddButton").GetComponent<UIImageButton>();
		countDownLabel=PKUI.transform.FindChild("CountDownLabel").GetComponent<UILabel>();
		timeCountDown=this.transform.FindChild("PKMode/AllLabel/countDown").GetComponent<UILabel>();
		countDownLabel.gameObject.SetActive(false);
		UIEventListener.Get(addButton.gameObject).onClick = AddPercent;

        canMinus = true;
        heroProgressBar.value = 0.5f;
        enemyProgressBar.value = 0.5f;
        // Derives percentPerTime from the fixed step; it has to run before the first MinusPercent
        // call.
        MinusPercentPerSecond();
    }
	// Use this for initialization
	void Start () {
		pkMonsterControl = GameObject.FindGameObjectWithTag ("Monster").GetComponent<PKMonsterControl> ();
		pkHeroControl = GameObject.FindGameObjectWithTag ("Hero").GetComponent<PKHeroControl> ();
		// The finger hint ping-pongs between its start and a point 0.08 units left at speed 0.5
		// until the countdown finishes and hides its parent.
		iTween.MoveTo (fingerObj, GetHashTableByType (0.5f, new Vector3 (fingerObj.transform.position.x-0.08f,fingerObj.transform.position.y,fingerObj.transform.position.z)));
		// FixedUpdate does not run while timeScale is 0, so normal time is restored here for the
		// contest to advance.
		Time.timeScale=1.0f;
	
	}
	private Hashtable GetHashTableByType(float speed,Vector3 targetPosition)
	{
		Hashtable table=new Hashtable();
		table.Add("easeType",iTween.EaseType.linear);
		table.Add("position",targetPosition);
		table.Add("loopType",iTween.LoopType.pingPong);
		table.Add("speed",speed);
		return table;
	}
	private Hashtable GetMoveHashTable(float time,Vector3 targetPosition,string methf)
	{
		Hashtable table=new Hashtable();
		table.Add("easeType",iTween.EaseType.linear);
		table.Add("position",targetPosition);
		table.Add("loopType",iTween.LoopType.none);
		table.Add("time",time);
		table.Add("oncomplete",methf);
		// iTween calls the method named in oncomplete on oncompletetarget, here this object, when
		// the move finishes.
		table.Add("oncompletetarget",this.gameObject);
		return table;
	}
	// Update is called once per frame
	void Update () 
	{

	}

    void FixedUpdate()
    {
		if (isCountDown) 
		{
			// countTimeSpan falls from 3 to 1, so the label reads "2" and then "1" over about two
			// seconds; at 1 or below the contest starts.
			if(countTimeSpan>1)
			{
				countTimeSpan-=Time.deltaTime;
				timeCountDown.text=((int)countTimeSpan)+"";
			}
			else
			{
				// Only the hero's move names a completion method; CompleteMoveToAtk then snaps
				// both characters to these centre positions and turns them to face each other.
				iTween.MoveTo(pkHeroControl.gameObject,GetMoveHashTable(0.1f,new Vector3(-4f,-2.5f,-10f),"CompleteMoveToAtk"));
				iTween.MoveTo(pkMonsterControl.gameObject,GetMoveHashTable(0.1f,new Vector3(3.8f,-2.5f,-10f),""));
				pkHeroControl.animation.Play("pk");
				pkHeroControl.animation.wrapMode=WrapMode.Loop;
				pkMonsterControl.animation.Play("pk");
				pkMonsterControl.animation.wrapMode=WrapMode.Loop;
				isCountDown=false;
				timeCountDown.text=string.Empty;
				countDownLabel.gameObject.SetActive(true);
				fingerObj.transform.parent.gameObject.SetActive(false);
			}
		} 
		else 
		{
			MinusPercent ();
		}

    }
	private void CompleteMoveToAtk()
	{
		Object obj = Resources.Load("Prefabs/Effects/chongzhuang");
		GameObject chongzhuangPlay=(GameObject)Instantiate(obj);
		obj=null;
		pkHeroControl.transform.position=new Vector3(-4f,-2.5f,-10f);
		pkHeroControl.transform.eulerAngles=new Vector3(0,90,0);
		pkMonsterControl.transform.position=new Vector3(3.8f,-2.5f,-10f);
		pkMonsterControl.transform.eulerAngles=new Vector3(0,270,0);
	}
    void MinusPercentPerSecond()   //每秒减少的百分比
    {
        // With a fixed step of 0.02 s, fixedCount is 50 and percentPerTime is 0.2 / 50 = 0.004, so
        // the hero bar loses and the enemy bar gains 0.2 per second.
        int fixedCount = (int)(1 / Time.fixedDeltaTime); //一秒钟调用的次数
        float minusValue = 0.2f;
        percentPerTime = minusValue / fixedCount;
    }

    void AddPercent(GameObject button)
    {
		// Taps do nothing during the countdown or after a loss; each tap moves 0.05 from the enemy
		// bar to the hero bar, so from 0.5 ten taps with no drain fill it.
		if (!canAdd||isCountDown)return;
        heroProgressBar.value+=0.05f;
        enemyProgressBar.value-=0.05f;
        if (heroProgressBar.value == 1.0f)
        {
			hideOther();
			iTween.ScaleFrom(this.transform.FindChild("PKMode/AllLabel/Calcute").gameObject,new Vector3(1.5f,1.5f,1.5f),1.0f);
			this.transform.FindChild("PKMode/AllLabel/Calcute/win").gameObject.SetActive(true);
			this.transform.FindChild("PKMode/AllLabel/Calcute/Firework").gameObject.SetActive(true);
			Invoke("DefeatTheEnemy",1.0f);
			GameObject.Destroy(GameObject.Find("chongzhuang(Clone)"));
			// Clearing canMinus stops MinusPercent, freezing the bars while the result shows for
			// one second.
			canMinus=false;
			pkHeroControl.animation.Play("stand");
			pkMonsterControl.animation.Play("stand");
        }

    }
	private void hideOther()			//隐藏其他ui
	{
		// Deactivates every child of PKMode except AllLabel, and every child of AllLabel except
		// Calcute, leaving only the result panel visible.
		Transform parent=this.transform.FindChild("PKMode");
		for(int i=0;i<parent.childCount;i++)
		{
			if(parent.GetChild(i).name.Equals("AllLabel"))
			{
				for(int j=0;j<parent.GetChild(i).childCount;j++)
				{
					if(!parent.GetChild(i).GetChild(j).name.Equals("Calcute"))
					{
						parent.GetChild(i).GetChild(j).gameObject.SetActive(false);
					}
				}
			}
			else
			{
				parent.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
    void MinusPercent()
    {
        if (!canMinus) return;
        // timeSpan starts at 9 and drops by one fixed step per call; at 0.2 per second the drain
        // alone would take the hero bar from 0.5 to 0 in 2.5 s, before the timer runs out.
        if (timeSpan <= 0)
        {
			hideOther();
			canAdd=false;
			canMinus=false;
			iTween.ScaleFrom(this.transform.FindChild("PKMode/AllLabel/Calcute").gameObject,new Vector3(1.5f,1.5f,1.5f),1.0f);
			this.transform.FindChild("PKMode/AllLabel/Calcute/fail").gameObject.SetActive(true);
			Invoke("DefeatByEnemy",1.0f);
			GameObject.Destroy(GameObject.Find("chongzhuang(Clone)"));
			pkHeroControl.animation.Play("stand");
			pkMonsterControl.animation.Play("stand");
        }
        else
        {
            // Shows whole seconds left, so 8.7 displays as "8".
            countDownLabel.text = ((int)(timeSpan % 60.0f)).ToString();
            timeSpan -= Time.fixedDeltaTime;
            if (enemyProgressBar.value < 1.0f)
            {
                enemyProgressBar.value += percentPerTime;
                heroProgressBar.value -= percentPerTime;
                if (heroProgressBar.value == 0)
                {
					canAdd=false;
					canMinus=false;
					hideOther();
					iTween.ScaleFrom(this.transform.FindChild("PKMode/AllLabel/Calcute").gameObject,new Vector3(1.5f,1.5f,1.5f),1.0f);
					this.transform.FindChild("PKMode/AllLabel/Calcute/fail").gameObject.SetActive(true);
					Invoke("DefeatByEnemy",1.0f);
					GameObject.Destroy(GameObject.Find("chongzhuang(Clone)"));
					pkHeroControl.animation.Play("stand");
					pkMonsterControl.animation.Play("stand");
                }
            }

        }
    }
	
    void DefeatTheEnemy()
    {
        // Lifts the UIPanel/ProhibitInterface blocker before the result effect is spawned.
        UICamera.mainCamera.transform.FindChild("UIPanel/ProhibitInterface").gameObject.SetActive(false);

		GameObject obj = Utils.loadObject("Prefabs/Effects", "FinishMinPlay") as GameObject;
		GameObject finishGameObj=Instantiate(obj) as GameObject;
		// methfString passes the outcome to FinishMinPlayControl: "win" here, "fail" in
		// DefeatByEnemy.
		finishGameObj.GetComponent<FinishMinPlayControl>().methfString="win";
		pkHeroControl.transform.position=heroPosition;
		pkMonsterControl.transform.position=monsterPosition;
		pkMonsterControl.transform.eulerAngles=new Vector3(0,230,0);
		pkHeroControl.transform.eulerAngles=new Vector3(0,130,0);
		pkHeroControl.animation.Play("stand");
		pkMonsterControl.animation.Play("stand");
		// Destroying this object stops FixedUpdate, so the contest cannot run again from this
		// instance.
		Destroy(this.gameObject);

    }
	
    void DefeatByEnemy()
    {
		UICamera.mainCamera.transform.FindChild("UIPanel/ProhibitInterface").gameObject.SetActive(false);

		GameObject obj = Utils.loadObject("Prefabs/Effects", "FinishMinPlay") as GameObject;
		GameObject finishGameObj=Instantiate(obj) as GameObject;
		finishGameObj.GetComponent<FinishMinPlayControl>().methfString="fail";
		pkHeroControl.transform.position=heroPosition;
		pkMonsterControl.transform.position=monsterPosition;
		pkMonsterControl.transform.eulerAngles=new Vector3(0,230,0);
		pkHeroControl.transform.eulerAngles=new Vector3(0,130,0);
		pkHeroControl.animation.Play("stand");
		pkMonsterControl.animation.Play("stand");
		Destroy(this.gameObject);


    }
}
