/*
 * Plays the show phase of an egg-memory minigame. After a four-second countdown with a flashing
 * tip, each cycle runs the same way: the hero plays an attack, one random egg is cloned and
 * tweened to target1, and the player's arm reaches it, clamps it, carries it to target2, and the
 * egg is destroyed. The steps are chained through iTween completion callbacks built by
 * GetMoveHashTable, and each callback receives the egg object. AllEggList keeps the number of
 * every egg shown. When its count reaches the parent MemoryEggControl's NeedFinishCount,
 * IsFinishShow is set on that parent half a second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * 记蛋
 *
 * */
public class MemoryEggShowEggControl : MonoBehaviour
{

    /// <summary>
    /// Seconds of pre-game countdown. Update subtracts frame time and shows the truncated value, so
    /// starting from 4 the label reads 3, 2, 1, 0 before play begins.
    /// </summary>
    float countTimeSpan = 4;

    bool isGaming;

    /// <summary>
    /// Gates the egg cycle. It is set when an attack starts or the finish is scheduled, and cleared
    /// only in completeToTarget2, so a new egg cannot appear until the arm holds the previous one,
    /// and InvokeRun is scheduled once.
    /// </summary>
    bool isTrafromEgg;

    public Animation heroAnimation;

    public Animation palyerAnimation;

    public GameObject m_arm;

    public GameObject armBone;

    //记录要完成的鸡蛋个数
    int MemberCount = 5;

    //右下角倒计时
    public UILabel countDownLabel;

    //存放鸡蛋的
    public GameObject EggPrefab;

    //存放所有出现的鸡蛋
    [HideInInspector]
    public List<int> AllEggList = new List<int>();

    // 鸡蛋移动到目标点
    public GameObject target1;

    // 鸡蛋移动到箱子中
    public GameObject target2;
    UILabel TipsLabel = new UILabel();
    Color color = new Color(1, 1, 0);
    UILabel ShowCountLabel = new UILabel();

    //上面的文本闪烁时间
    float labelFlashTime=0.5f;


    // Use this for initialization
    void Start()
    {

        if (heroAnimation == null)
            heroAnimation = transform.FindChild("Hero").GetComponent<Animation>();

        heroAnimation.Play("stand");
        heroAnimation.wrapMode = WrapMode.Loop;
        heroAnimation["stand"].speed = 0.5f;

        palyerAnimation.Play("stand");
        palyerAnimation.wrapMode = WrapMode.Loop;
        palyerAnimation["stand"].speed = 0.5f;

        // target2 takes the arm's starting position, so the last move of each cycle returns the
        // arm to where it began.
        target2.transform.position = this.armBone.transform.position;

        MemberCount = transform.parent.GetComponent<MemoryEggControl>().NeedFinishCount;
        TipsLabel = transform.FindChild("AllLabel/Tips").GetComponent<UILabel>();

        ShowCountLabel = transform.FindChild("AllLabel/ShowCount").GetComponent<UILabel>();
       
    }

    // Update is called once per frame
    void Update()
    {
        if (!isGaming)
        {
            if (this.countTimeSpan > 0)
            {
                this.countTimeSpan -= Time.deltaTime;
                countDownLabel.text = (int)countTimeSpan + "";

                // Every 0.5 s the label's color is swapped with the stored one, so the tip
                // alternates between yellow and its own color.
                labelFlashTime -= Time.deltaTime;
                if (labelFlashTime < 0)
                {
                    labelFlashTime = 0.5f;
                    Color tmpColor = TipsLabel.GetComponent<UIWidget>().color;
                    TipsLabel.GetComponent<UIWidget>().color = color;
                    color = tmpColor;
                }

            }
            else
            {
                TipsLabel.GetComponent<UIWidget>().color = new Color(0, 1, 0);
                this.transform.FindChild("AllLabel/StartTips").gameObject.SetActive(false);
                countDownLabel.text = string.Empty;
                this.isGaming = true;
            }
        }
        else
        {
            if (!isTrafromEgg)
            {
                this.isTrafromEgg = true;
                if (AllEggList.Count < MemberCount)
                {
                    heroAnimation.Play("attack05");
                    heroAnimation.wrapMode = WrapMode.Once;
                }
                else//所有的鸡蛋已经出现完
                {
                    Invoke("InvokeRun", 0.5f);
                }
            }
            else if (!heroAnimation.isPlaying)
            {
                // Looping stand makes isPlaying true again, so the spawn below runs once per
                // finished attack.
                heroAnimation.Play("stand");
                heroAnimation.wrapMode = WrapMode.Loop;
                heroAnimation["stand"].speed = 0.5f;

                // The returned number picks a template child of EggPrefab by name. The clone keeps
                // that number as its name and in AllEggList, which records the order the eggs were
                // shown.
                int num = Utils.random(1, 6);
                GameObject tempObj = EggPrefab.transform.FindChild("" + num).gameObject;
                GameObject eggObj = (GameObject)Instantiate(tempObj);
                eggObj.transform.parent = this.EggPrefab.transform;
                eggObj.transform.localPosition = new Vector3(0, 0, 0);
                eggObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                eggObj.name = "" + num;
                eggObj.SetActive(true);
                AllEggList.Add(num);
                iTween.MoveTo(eggObj, GetMoveHashTable(0.2f, this.target1, "completeToTarget1", eggObj));

            }

        }

    }

    void InvokeRun()
    {
        transform.parent.GetComponent<MemoryEggControl>().IsFinishShow = true;
    }



    void completeToTarget1(GameObject eggObj)
    {

        eggObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        palyerAnimation.Play("right");
        palyerAnimation.wrapMode = WrapMode.Once;
        m_arm.SetActive(true);
        // An empty counter counts as 0. Each arrival adds one, so "2" becomes "3".
        if (ShowCountLabel.text.Equals(string.Empty))
        {
            ShowCountLabel.text = "0";
        }

        ShowCountLabel.text = (int.Parse(ShowCountLabel.text.Trim()) + 1) + "";

        // The arm travels to target1, where the egg now sits, over one second, and then
        // completeToTarget2 runs.
        Hashtable ht = this.GetMoveHashTable(1, this.target1, "completeToTarget2", eggObj);
        iTween.MoveTo(armBone, ht);
        armBone.transform.FindChild("player_model_0001_tongs").GetComponent<Animation>().Play("open");


    }


    void completeToTarget2(GameObject eggObj)
    {
        // Cleared here, so Update can start the next attack while the arm is still carrying this
        // egg back.
        isTrafromEgg = false;

        eggObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        // Once parented to the tongs' container, the egg rides along with the arm's move to
        // target2.
        eggObj.transform.parent = armBone.transform.FindChild("player_model_0001_tongs/EggContainer");
        eggObj.transform.localPosition = new Vector3(0, 0, 0);


        armBone.transform.FindChild("player_model_0001_tongs").GetComponent<Animation>().Play("clamp");
        Hashtable ht = this.GetMoveHashTable(0.2f, this.target2, "completeToTarget3", eggObj);
        iTween.MoveTo(armBone, ht);



    }



    void completeToTarget3(GameObject eggObj)
    {

        palyerAnimation.Play("stand");
        palyerAnimation.wrapMode = WrapMode.Loop;
        palyerAnimation["stand"].speed = 0.5f;

        m_arm.SetActive(false);
        // The egg is destroyed at once; its number stays recorded in AllEggList.
        DestroyImmediate(eggObj);

    }


    /// <summary>
    /// iTween calls the method named in methfStr on this GameObject, passing eggObj, so every
    /// callback used here must be a method of this component taking a GameObject. The target
    /// position is copied when the table is built.
    /// </summary>
    Hashtable GetMoveHashTable(float time, GameObject targetObject, String methfStr, GameObject eggObj)
    {
        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("position", targetObject.transform.position);
        ht.Add("loopType", iTween.LoopType.none);
        ht.Add("time", time);
        ht.Add("oncomplete", methfStr);
        ht.Add("oncompletetarget", this.gameObject);
        ht.Add("oncompleteparams", eggObj);
        return ht;
    }



}
