/*
 * Runs a daily sign-in panel with two parts. A scroll view loops announcement lines: InitData
 * builds one formatted line for each entry returned by Utils.random(PhoneNumArray, 10) and writes
 * them into the grid's existing items. Update then scrolls the view, and whenever the oldest item
 * rises past a set height, deleteOBj appends a new item at the bottom with the next line and
 * destroys the old one. Pressing GetAward once cycles a highlight over six award buttons, flips
 * the chosen card with iTween, rolls coins or energy from per-day tables, saves the user, plays an
 * effect and swaps in the confirm button that closes the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class DailyAttendanceControl : MonoBehaviour
{

    UIScrollView uiScrollView;
    /// <summary>
    /// Index into selectObjecArray of the highlighted award button, from 0 to 5.
    /// </summary>
    int SelectIndex = 0;
    /// <summary>
    /// 需要控制转动的对象。
    /// </summary>
    GameObject RotationGameObject;
    UIImageButton UIB_GetAward;
    bool isGetAward = false;
    //连续登陆领取奖励；
    UILabel comboGetAward;
    [HideInInspector]
    public int ContinuousLandingCount = 3;

    /// <summary>
    /// Name of the oldest grid item still present; items are named by number, and each recycle
    /// raises this by one.
    /// </summary>
    int ListItemID = 0;
    GameObject PhoneNumberItemPrefab;

    /// <summary>
    /// 29 prefixes; InitData draws from these to start each announcement line.
    /// </summary>
    int[] PhoneNumArray = {134, 135, 136, 137, 138, 139, 147, 150, 151, 152, 157, 158, 159, 182, 183, 187, 188,
                           130, 131, 132, 155, 156, 185, 186, 145, 133, 153, 180, 189};


    List<string> WinningNumbers = new List<string>();

    string phoneColor = "[FFFFFF]";
    string signInText = " [FFF000]用户签到\n [40F8FF]获得[FFF000]  ";
    string coinText = "  [40F8FF]金币";

    /// <summary>
    /// Local y of the next appended item; each append moves it 50 lower so the new items stack in
    /// order.
    /// </summary>
    float yBase = -500f;


    /// <summary>
    /// 滚动的速度
    /// </summary>
    float scrollSpeed = 1.5f / 1000f;
    /// <summary>
    /// Number of highlight moves left; GetAward replaces it with a random count before the cycle
    /// starts.
    /// </summary>
    int scrollCount = 24;
    GameObject[] selectObjecArray = new GameObject[6];

    private void Start()
    {
        InitData();
    }

    private void deleteOBj()
    {
        if (PhoneNumberItemPrefab == null)
        {
            PhoneNumberItemPrefab = Resources.Load("Prefabs/UI/PhoneNumberItem") as GameObject;
        }

        UIGrid uiGrid = uiScrollView.gameObject.transform.FindChild("UIGrid").GetComponent<UIGrid>();

        GameObject goObj = (GameObject)Instantiate(PhoneNumberItemPrefab);

        // Assumes ten items are in the grid at once: with items named ListItemID to ListItemID+9,
        // the new one takes the next free name.
        goObj.name = (ListItemID + 10) + "";

        Transform tran = goObj.transform;

        tran.parent = uiGrid.transform;
        tran.localPosition = new Vector3(0, yBase, 0);
        tran.localScale = new Vector3(1, 1, 1);

        yBase -= 50;

        UILabel label = tran.FindChild("UILabel").GetComponent<UILabel>();

        // 新增数据；
        label.text = WinningNumbers[0];
        // Rotates the list so the lines repeat in order without end.
        WinningNumbers.Add(WinningNumbers[0]);
        WinningNumbers.RemoveAt(0);

        // Removed immediately so the name is gone from the grid before the next lookup.
        DestroyImmediate(uiGrid.transform.FindChild("" + ListItemID).gameObject);

        ListItemID++;
    }

    /// <summary>
    /// Inits the data.
    /// </summary>
    void InitData()
    {
        GameObject go = transform.FindChild("BulletinBoard/GetAward").gameObject;
        UIB_GetAward = go.GetComponent<UIImageButton>();
        UIEventListener.Get(go).onClick = GetAward;

        go = transform.FindChild("BulletinBoard/Comfirm").gameObject;
        UIImageButton comfirm = go.GetComponent<UIImageButton>();
        UIEventListener.Get(go).onClick = Comfirm;

        comboGetAward = transform.FindChild("BulletinBoard/DayNum").GetComponent<UILabel>();
        comboGetAward.text = "" + ContinuousLandingCount;

        //set data : a bonus for win times
        int[] temNumArrary = Utils.random(PhoneNumArray, 10);

        int phoneNum;
        foreach (int item in temNumArrary)
        {
            phoneNum = item;

            // Each line is a colour tag, the prefix, a masked "xxxx" and four random digits, then
            // the sign-in text, a bonus from Utils.random(100, 950) and the coin text; for
            // example, prefix 150, digits 3,0,7,2 and bonus 420 start with "[FFFFFF]150xxxx3072",
            // and 420 appears between the fixed texts.
            string strPhone = phoneColor + phoneNum + "xxxx";

            for (int i = 0; i < 4; i++)
            {
                strPhone += Utils.random(0, 9);
            }
            int bonus = Utils.random(100, 950);

            strPhone = strPhone + signInText + bonus + coinText;

            WinningNumbers.Add(strPhone);
        }

        uiScrollView = transform.FindChild("PhoneNumberScrollView").GetComponent<UIScrollView>();

        UILabel labelUILabel = null;
        for (int index = 0; index < this.WinningNumbers.Count; index++)
        {
            // The grid must already hold children named 0, 1, … each with a UILabel, one for every
            // generated line.
            labelUILabel = uiScrollView.transform.FindChild("UIGrid/" + index + "/UILabel").GetComponent<UILabel>();

            labelUILabel.text = WinningNumbers[index];
        }

        /**************init  AwardSystem Select Object Array***********/
        for (int i = 0; i < 6; i++)
        {
            // Select overlays of Button1 to Button6, stored at indices 0 to 5.
            selectObjecArray[i] = transform.FindChild("AwardSystem/Button" + (i + 1) + "/Select").gameObject;
        }

        PhoneNumberItemPrefab = Resources.Load("Prefabs/UI/PhoneNumberItem") as GameObject;
    }
    void Update()
    {
        uiScrollView.Scroll(this.scrollSpeed);

        // Only the oldest item is checked, so at most one item is recycled per frame.
        if (uiScrollView.transform.FindChild("UIGrid/" + this.ListItemID).position.y > 0.5f)
        {
            deleteOBj();
        }
    }



    void scrollHightLightBg()
    {
        scrollCount--;

        // When the count runs out, the repeating call is cancelled and the highlighted card is
        // flipped; a count of 24 gives 24 moves, or 2.4 s at 0.1 s each.
        if (scrollCount < 0)
        {
            CancelInvoke("scrollHightLightBg");
            TurnOverTheAward();

            return;
        }

        selectObjecArray[SelectIndex].SetActive(false);

        // Wraps from 5 back to 0, so the final index is (start + count) mod 6.
        SelectIndex = (SelectIndex + 1) % 6;

        selectObjecArray[SelectIndex].SetActive(true);
    }

    void TurnOverTheAward()
    {
        RotationGameObject = selectObjecArray[SelectIndex].transform.parent.FindChild("Background").gameObject;
        // Turns the card 90° so it is edge-on when ShowAward swaps its sprite.
        this.SelfRotation(90f, "ShowAward");
    }

    void ShowAward()
    {
        /************显示奖励***************/
        RotationGameObject.GetComponent<UISprite>().spriteName = "ui_qdjm_kz";

        int num = 0;
        int ran = Utils.random(1, 100);
        RotationGameObject.transform.FindChild("Icon").gameObject.SetActive(true);

        GlobalDataManager.hehe = true;
        // A roll under 50 pays coins; otherwise energy is tried.
        if (ran < 50)
        {
            Debug.Log("金币");
            num = Utils.random(GlobalDataManager.min_signInGold[ContinuousLandingCount - 1],
                GlobalDataManager.max_signInGold[ContinuousLandingCount - 1]);

            GlobalDataManager.CurrentUser.CurrentUserCoin += num;


            RotationGameObject.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "ui_jbgm_yddjb";
        }
        else
        {
            Debug.Log("鸡腿");
            // If this day's minimum energy is zero, the award falls back to coins.
            if (GlobalDataManager.min_signInDrumstick[ContinuousLandingCount - 1] == 0)
            {
                Debug.Log("金币");
                num = Utils.random(GlobalDataManager.min_signInGold[ContinuousLandingCount - 1],
                    GlobalDataManager.max_signInGold[ContinuousLandingCount - 1]);

                GlobalDataManager.CurrentUser.CurrentUserCoin += num;
                RotationGameObject.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "ui_jbgm_yddjb";
            }
            else
            {
                Debug.Log("鸡腿");
                num = Utils.random(GlobalDataManager.min_signInDrumstick[ContinuousLandingCount - 1],
                    GlobalDataManager.max_signInDrumstick[ContinuousLandingCount - 1]);

                GlobalDataManager.CurrentUser.EnergyCount += num;

                RotationGameObject.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "ui_jtgm_jt4";
            }
        }

        UILabel showNumberLable = RotationGameObject.transform.FindChild("Label").GetComponent<UILabel>();
        showNumberLable.gameObject.SetActive(true);

        showNumberLable.text = "" + num;

        // Settings and the user are saved right after the balance changes.
        string gameSettingStr = GlobalFunctionManager.gamesettingToString(GlobalDataManager.gameSetting);

        GlobalFunctionManager.saveLocalData(GameSettting.Name, gameSettingStr);
        GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);

        // Turns the card back to face front, after which FinishToPlayEffect runs.
        this.SelfRotation(0f, "FinishToPlayEffect");
    }

    void FinishToPlayEffect()
    {
        GameObject go = transform.FindChild("AwardSystem/UI_wupinkuang").gameObject;
        // Places the effect at the card's button position offset by (-5, 8), keeping the effect's
        // own world z.
        go.transform.localPosition = new Vector3(RotationGameObject.transform.parent.localPosition.x - 5f,
            RotationGameObject.transform.parent.localPosition.y + 8f, go.transform.position.z);

        go.SetActive(true);
        EffectHelper.play(go);

        transform.FindChild("BulletinBoard/Comfirm").gameObject.SetActive(true);
        // Swaps the buttons so that only Comfirm, which destroys the panel, stays available.
        transform.FindChild("BulletinBoard/GetAward").gameObject.SetActive(false);
    }

    void DestoryGameObject()
    {
        Destroy(this.gameObject);
    }
    /// <summary>
    /// 退出当前的界面；
    /// </summary>
    /// <param name="button">Button.</param>
    void Comfirm(GameObject button)
    {
        if (button == null)
        {
            return;
        }

        DestoryGameObject();
    }

    /// <summary>
    /// 获得到奖励；
    /// </summary>
    /// <param name="button">Button.</param>
    void GetAward(GameObject button)
    {
        // The flag and the disabled collider make the draw happen only once per panel.
        if (!isGetAward)
        {
            isGetAward = true;
            UIB_GetAward.GetComponent<BoxCollider>().enabled = false;

            SelectIndex = Utils.random(1, 6);
            scrollCount = Utils.random(24, 36);
            // Starts at once and repeats every 0.1 s until scrollHightLightBg cancels itself.
            InvokeRepeating("scrollHightLightBg", 0f, 0.1f);
        }

    }



    void SelfRotation(float degreesY, string targetMathf)
    {
        // The rotation is absolute on Y and lasts 0.3 s; when it ends, iTween calls the named
        // method on this object.
        Hashtable hashTable = GetHashTableByDegrees(degreesY, 0.3f);

        hashTable.Add("oncomplete", targetMathf);

        hashTable.Add("oncompletetarget", this.gameObject);

        iTween.RotateTo(RotationGameObject, hashTable);
    }
    Hashtable GetHashTableByDegrees(float degreesY, float time)
    {
        Hashtable hashTable = new Hashtable();

        hashTable.Add("name", "HeroRotate");
        hashTable.Add("easeType", iTween.EaseType.easeOutSine);
        hashTable.Add("rotation", new Vector3(0, degreesY, 0));
        hashTable.Add("loopType", iTween.LoopType.none);
        hashTable.Add("time", time);

        return hashTable;
    }
}
