/*
 * Runs a grid-stepping minigame. Rows are children of TheLatticePanel/UIGrid named by number; each
 * row holds Button1 to Button3, and one button in each row carries an egg. The player must click a
 * button in the first remaining row. Picking the egg moves the hero onto that button, counts it
 * and advances to the next row, while a bomb ends the game. Once IsStart is set, a timer counts
 * down. EndGaming shows the result, and then Win or Fail restores the hero and monster and
 * destroys this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TheLatticeControl : MonoBehaviour
{


  
    public GameObject bombPrefab;

    [HideInInspector]
    public List<GameObject> gameObjectList = new List<GameObject>();

    public GameObject lastLatticeObj;

    public GameObject heroObj;

    [HideInInspector]
    public bool isGameOver = false;


    public int count = 0;

    /// <summary>
    /// Eggs needed per level, indexed by GlobalDataManager.gCurCensorshipId. Each entry in
    /// totalTimeArray is two seconds more than the entry here, so level 0 needs 15 eggs in 17 s.
    /// </summary>
    private int[] targetCountArray = new int[] { 15, 18, 21, 24, 27, 30, 33, 36, 39, 42, 44, 46, 48, 50, 52, 54, 56, 58, 60, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74 };

    private int[] totalTimeArray = new int[] { 17, 20, 23, 26, 29, 32, 35, 38, 41, 44, 46, 48, 50, 52, 54, 56, 58, 60, 62, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76 };

    //与地TheLatticePanel的距离
    public float yOffset = -38;

    private UILabel numberLaber = new UILabel();

    private UILabel totalNumberLaber = new UILabel();

    private UILabel timeLaber = new UILabel();

    private float timeSpan = 16;

    private float countDown = 4;

    [HideInInspector]
    public int totalNumberCount = 30;

    public bool isCountDown = true;

    private bool isDie = false;

    [HideInInspector]
    public Animation anim;

    Vector3 heroPosition = new Vector3(-12.5f, -14, -10);

    Vector3 monsterPosition = new Vector3(13.8f, -14, -10);

    bool isStart = false;

    public bool IsStart
    {
        get { return isStart; }
        // Any assignment, true or false, shows the labels and starts the walk loop. anim is
        // assigned at the end of Start, so this must not be set before Start runs.
        set {
            this.isStart = value;
            initreset();
        }
    }

    void Awake()
    {
       

        // Level ids outside 0 to 31 throw, since both arrays hold 32 entries.
        totalNumberCount = targetCountArray[GlobalDataManager.gCurCensorshipId];
        timeSpan = totalTimeArray[GlobalDataManager.gCurCensorshipId];
    }

    void initreset()
    {
        this.transform.FindChild("TheLatticePanel/AllLabel/AllCountDown").gameObject.SetActive(true);
        this.transform.FindChild("TheLatticePanel/AllLabel/QDSL").gameObject.SetActive(true);
        anim.Play("walk");
        anim.wrapMode = WrapMode.Loop;
        isCountDown = false;
    }


    // Use this for initialization
    void Start()
    {
        // The grid is moved to the right screen edge; only its x changes.
        Transform tempTransform = this.transform.FindChild("TheLatticePanel/UIGrid");
        //解决确保只能在右下角
        Vector3 startPos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        tempTransform.position = new Vector3(startPos.x, tempTransform.position.y, tempTransform.position.z);
        numberLaber = this.transform.FindChild("TheLatticePanel/AllLabel/QDSL/Number").GetComponent<UILabel>();
        totalNumberLaber = this.transform.FindChild("TheLatticePanel/AllLabel/QDSL/TotalNumber").GetComponent<UILabel>();
        timeLaber = this.transform.FindChild("TheLatticePanel/AllLabel/AllCountDown/Time").GetComponent<UILabel>();

        totalNumberLaber.text = this.totalNumberCount + "";

        numberLaber.text = "0";

        timeLaber.text = this.timeSpan + "";

        GameObject tempObj = null;
        // Starts at 1 and finds rows by name, so a grid with childCount 11 yields rows "1" to "10"
        // in that order, and gameObjectList[0] is the current row.
        for (int i = 1; i < tempTransform.childCount; i++)
        {
            tempObj = tempTransform.FindChild(i.ToString()).gameObject;
            this.randomEggToButton(tempObj);
            this.gameObjectList.Add(tempObj);
        }
        // anim is fetched after the rows are built; initreset depends on it.
        anim = heroObj.GetComponent<Animation>();
    }

    Hashtable GetHashTableByType(float speed, Vector3 targetPosition)
    {
        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("position", targetPosition);
        // The built tween ping-pongs linearly between the current position and targetPosition, at
        // a speed rather than over a fixed time.
        ht.Add("loopType", iTween.LoopType.pingPong);
        ht.Add("speed", speed);
        return ht;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.IsStart)
        {

            // While walk loops, isPlaying stays true. Only a once-mode clip such as suffer can
            // end, and then die plays; isDie keeps it from repeating.
            if (!anim.isPlaying && !isDie)
            {
                isDie = true;
                anim.Play("die");
                anim.wrapMode = WrapMode.Once;
            }

            if (!isGameOver)
            {

                if (this.timeSpan > 0)
                {
                    this.timeSpan -= Time.deltaTime;
                    timeLaber.text = (int)timeSpan + "";
                }
                else
                {
                    // When time runs out, only isGameOver is set here.
                    this.isGameOver = true;
                }
            }


        }

    }

    //将鸡蛋随机放在格子里面
    void randomEggToButton(GameObject t_numobj)
    {
        // The number chosen names the button that will hold the egg.
        int num = Utils.random(1, 4);

        GameObject tempObj = null;
        Transform tempTransform = null;
        Transform tempTransfrom2 = null;
        for (int j = 1; j < 4; j++)
        {
            Debug.Log(t_numobj.name + ":" + num);
            tempTransfrom2 = t_numobj.transform.FindChild("Button" + j);
            if (tempTransfrom2.FindChild("Egg") != null)
            {
                tempObj = tempTransfrom2.FindChild("Egg").gameObject;
                if (tempObj != null)
                {
                    // The egg moves to Button num, and the first bomb under Button num moves to
                    // the egg's old button, swapping the two. For example, with the egg in Button1
                    // and num 3, the egg goes to Button3 and Button3's bomb goes to Button1. When
                    // the loop later meets the egg in Button3 again, no bomb remains there to
                    // move.
                    tempObj.transform.parent = t_numobj.transform.FindChild("Button" + num);
                    tempObj.transform.localPosition = new Vector3(0, 0, 0);
                    tempTransform = t_numobj.transform.FindChild("Button" + num);
                    tempTransform = tempTransform.FindChild("bomb");
                    if (tempTransform != null)
                    {
                        tempTransform.transform.parent = tempTransfrom2;
                        tempTransform.transform.localPosition = new Vector3(0, 0, 0);
                    }
                }
            }

        }

    }

    void ClickLattice(GameObject button)
    {

        if (button == null || isGameOver)
        {
            return;
        }

        // Clicks outside the first remaining row are ignored, as are all clicks after the game
        // ends.
        if (gameObjectList[0].name.Equals(button.transform.parent.name))
        {
            if (button.transform.FindChild("bomb") != null)
            {
                // The bomb hides its icon, plays the blast at the button, and puts the hero on it
                // with suffer; once that clip ends, Update plays die.
                button.transform.FindChild("bomb/bombIcon").gameObject.SetActive(false);
                Transform tempTransform = transform.FindChild("TheLatticePanel/bombEffect");
                tempTransform.position = button.transform.position;
                EffectHelper.play(tempTransform.gameObject);
                anim.Play("suffer");
                anim.wrapMode = WrapMode.Once;
                isGameOver = true;
                heroObj.transform.parent = button.transform;
                heroObj.transform.localPosition = new Vector3(0, yOffset, -200);
            }
            else
            {

                EffectHelper.play(button.transform.FindChild("Egg/CaiDan").gameObject);
                // Removing the row makes the next one current.
                gameObjectList.RemoveAt(0);
                heroObj.transform.parent = button.transform;
                heroObj.transform.localPosition = new Vector3(0, yOffset, -200);
                button.transform.FindChild("Egg/EggIcon").gameObject.SetActive(false);
                count++;
                numberLaber.text = count + "";

                // Reaching the target switches to looping idle, so Update never plays die.
                if (count >= totalNumberCount)
                {
                    anim.Play("idle");
                    anim.wrapMode = WrapMode.Loop;
                    isGameOver = true;
                }
            }

        }



    }

    /// <summary>
    ///结束游戏
    /// </summary>
    public void EndGaming()
    {


        Transform tempTransform = this.transform.FindChild("TheLatticePanel");

        // Hides every panel child except AllLabel, and inside AllLabel every child except Calcute,
        // leaving only the result display.
        for (int i = 0; i < tempTransform.childCount; i++)
        {
            if (tempTransform.GetChild(i).name.Equals("AllLabel"))
            {
                for (int j = 0; j < tempTransform.GetChild(i).childCount; j++)
                {
                    if (!tempTransform.GetChild(i).GetChild(j).name.Equals("Calcute"))
                    {
                        tempTransform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                tempTransform.GetChild(i).gameObject.SetActive(false);
            }


        }

        // Calcute shrinks from 1.5 times its size over one second, matching the one-second delay
        // before Win or Fail.
        iTween.ScaleFrom(this.transform.FindChild("TheLatticePanel/AllLabel/Calcute").gameObject, new Vector3(1.5f, 1.5f, 1.5f), 1.0f);

        if (count >= totalNumberCount)
        {
            this.transform.FindChild("TheLatticePanel/AllLabel/Calcute/Firework").gameObject.SetActive(true);
            this.transform.FindChild("TheLatticePanel/AllLabel/Calcute/win").gameObject.SetActive(true);
            Invoke("Win", 1.0f);
            
        }
        else
        {
            this.transform.FindChild("TheLatticePanel/AllLabel/Calcute/fail").gameObject.SetActive(true);
            Invoke("Fail", 1.0f);
        }

    }

    //胜利过小游戏
    void Win()
    {

        // Win and Fail differ only in the methfString passed to the spawned FinishMinPlay and in
        // Fail's log line.
        GameObject curPrefab = Utils.loadObject("Prefabs/Effects", "FinishMinPlay") as GameObject;
        GameObject tempObject = Instantiate(curPrefab) as GameObject;
        tempObject.GetComponent<FinishMinPlayControl>().methfString = "win";


        //还原游戏之前的位置
        PKMonsterControl monster = GameObject.FindGameObjectWithTag("Monster").GetComponent<PKMonsterControl>();
        PKHeroControl pkHero = GameObject.FindGameObjectWithTag("Hero").GetComponent<PKHeroControl>();

        // The hero and monster return to fixed positions and headings, 130 and 230 degrees, and
        // play stand before this minigame object is destroyed.
        pkHero.transform.position = heroPosition;
        monster.transform.position = monsterPosition;

        monster.transform.eulerAngles = new Vector3(0, 230, 0);
        pkHero.transform.eulerAngles = new Vector3(0, 130, 0);

        pkHero.animation.Play("stand");
        monster.animation.Play("stand");
        Destroy(this.gameObject);
    }

    //失败过小游戏
    void Fail()
    {
        Debug.Log("被敌人打败");
        GameObject curPrefab = Utils.loadObject("Prefabs/Effects", "FinishMinPlay") as GameObject;
        GameObject tempObject = Instantiate(curPrefab) as GameObject;
        tempObject.GetComponent<FinishMinPlayControl>().methfString = "fail";
        //还原游戏之前的位置
        PKMonsterControl monster = GameObject.FindGameObjectWithTag("Monster").GetComponent<PKMonsterControl>();
        PKHeroControl pkHero = GameObject.FindGameObjectWithTag("Hero").GetComponent<PKHeroControl>();

        pkHero.transform.position = heroPosition;
        monster.transform.position = monsterPosition;

        monster.transform.eulerAngles = new Vector3(0, 230, 0);
        pkHero.transform.eulerAngles = new Vector3(0, 130, 0);

        pkHero.animation.Play("stand");
        monster.animation.Play("stand");
        Destroy(this.gameObject);
    }



}
