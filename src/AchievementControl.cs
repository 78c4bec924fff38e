/*
 * Drives an achievement panel whose entries come from four static tables in GlobalDataManager, one
 * tier per table, merged with progress saved under AchievementData.g_KeyName. Awake builds the
 * merged list and the claimed count. Start wires the four tier buttons and draws tier 1, and each
 * tier button redraws the seven-row scroll grid for its tier. Claiming an award pays coins or
 * energy, saves the user and the progress string, and redraws the tier a second later. Setting
 * ISShow either rebuilds everything from the tables and saved data and slides the panel in, or
 * slides it out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementControl :MonoBehaviour
{
    public GameObject achievementInterface;
    public UIImageButton closeButton;
    public UILabel HasGet;//已经获得多少个
    public UILabel Total;//总共有多少个
    public GameObject scrollview;

    public GameObject GetAwardEffect;

    /// <summary>
    /// Number of claimed achievements shown in HasGet; AwakeRepick rebuilds it from saved data, and
    /// each claim raises it by one.
    /// </summary>
    int curCount = 0;

    private AllUIManager uiManager;
    private bool isShow;
    /// <summary>
    /// Fixed value written to the Total label; it is not computed from the table lengths.
    /// </summary>
    private int totalCount = 24;

    /// <summary>
    /// Tier currently drawn, 1 to 4, matching AchievementData.Type; tier buttons, claims and the
    /// delayed redraw all read it.
    /// </summary>
    private int curIndex = 1;

    /// <summary>
    /// Every entry from all four tables, in table order; the grid shows one tier's slice of it at a
    /// time.
    /// </summary>
    List<AchievementData> aDataList = new List<AchievementData>();

    /// <summary>
    /// Progress list as parsed from local storage; claims flag entries here, and the whole list is
    /// serialized back.
    /// </summary>
    List<AchievementData> tADList = new List<AchievementData>();

    public bool ISShow
    {
        get { return isShow; }
        // Assigning the property is what opens or closes the panel, so the assignment matters even
        // when the value is unchanged.
        set { isShow = value; InterfaceShowControl(); }
    }

    void Awake()
    {
        AwakeRepick();
    }

    /// <summary>
    /// Rebuilds the merged data; it runs on Awake and again before each slide-in. The close handler
    /// is assigned with =, so repeated runs replace it rather than stacking it.
    /// </summary>
    void AwakeRepick()
    {
        uiManager = AllUIManager.getInstance();

        UIEventListener.Get(closeButton.gameObject).onClick = CloseButtonOnClick;

        InitShowList();

        // Reset before recounting so that repeated runs don't accumulate.
        curCount = 0;

        string list_data = GlobalFunctionManager.getLocalDataByKey(AchievementData.g_KeyName);

        // With nothing saved, every entry stays unclaimed and tADList keeps whatever it already
        // held.
        if (!string.IsNullOrEmpty(list_data))
        {
            tADList = GlobalFunctionManager.StringToAchievementDataList(list_data);


            // Entries are matched on both Id and Type because Ids restart at 0 in each table;
            // every matching saved entry flagged isGet adds one to curCount.
            for (int i = 0; i < aDataList.Count; i++)
            {
                for (int j = 0; j < tADList.Count; j++)
                {
                    if (aDataList[i].Id == tADList[j].Id && aDataList[i].Type == tADList[j].Type)
                    {
                        aDataList[i].isGet = tADList[j].isGet;
                        aDataList[i].canGet = tADList[j].canGet;
                        if (tADList[j].isGet)
                        {
                            curCount++;
                        }
                    }
                }
            }
        }
    }

    //加载静态数据
    void InitShowList()
    {
        // Ids are positions within each table, so tier 2's third entry gets Id 2 and Type 2; each
        // group's other arrays are read at the indices of its Name array.
        aDataList.Clear();
        for (int i = 0; i < GlobalDataManager.AchievementData1_Name.Length; i++)
        {
            AchievementData ad = new AchievementData();
            ad.Id = i;
            ad.awardCount = GlobalDataManager.AchievementData1_awardCount[i];
            ad.canGet = false;
            ad.Describe = GlobalDataManager.AchievementData1_Describe[i];
            ad.isGet = false;
            ad.Name = GlobalDataManager.AchievementData1_Name[i];
            ad.requrtCount = GlobalDataManager.AchievementData1_requrtCount[i];
            ad.Type = 1;
            aDataList.Add(ad);
        }

        for (int i = 0; i < GlobalDataManager.AchievementData2_Name.Length; i++)
        {
            AchievementData ad = new AchievementData();
            ad.Id = i;
            ad.awardCount = GlobalDataManager.AchievementData2_awardCount[i];
            ad.canGet = false;
            ad.Describe = GlobalDataManager.AchievementData2_Describe[i];
            ad.isGet = false;
            ad.Name = GlobalDataManager.AchievementData2_Name[i];
            ad.requrtCount = GlobalDataManager.AchievementData2_requrtCount[i];
            ad.Type = 2;
            aDataList.Add(ad);
        }
        for (int i = 0; i < GlobalDataManager.AchievementData3_Name.Length; i++)
        {
            AchievementData ad = new AchievementData();
            ad.Id = i;
            ad.awardCount = GlobalDataManager.AchievementData3_awardCount[i];
            ad.canGet = false;
            ad.Describe = GlobalDataManager.AchievementData3_Describe[i];
            ad.isGet = false;
            ad.Name = GlobalDataManager.AchievementData3_Name[i];
            ad.requrtCount = GlobalDataManager.AchievementData3_requrtCount[i];
            ad.Type = 3;
            aDataList.Add(ad);
        }
        for (int i = 0; i < GlobalDataManager.AchievementData4_Name.Length; i++)
        {
            AchievementData ad = new AchievementData();
            ad.Id = i;
            ad.awardCount = GlobalDataManager.AchievementData4_awardCount[i];
            ad.canGet = false;
            ad.Describe = GlobalDataManager.AchievementData4_Describe[i];
            ad.isGet = false;
            ad.Name = GlobalDataManager.AchievementData4_Name[i];
            ad.requrtCount = GlobalDataManager.AchievementData4_requrtCount[i];
            ad.Type = 4;
            aDataList.Add(ad);
        }
    }

    void Start()
    {
        initAllData();
    }
    #region UI Event

    private void ClickBtn(GameObject button)
    {
        Debug.Log(button.name);

        // Moves the shared UIEffect highlight onto the clicked button, 12 units higher.
        button.transform.parent.FindChild("UIEffect").localPosition = new Vector3(button.transform.localPosition.x, button.transform.localPosition.y + 12, 0);
        // The tier is the seventh character of the button name, so "Button3" gives 3;
        // initButtonEvent looks the buttons up as Button1 to Button4.
        int clickIndex = int.Parse(button.name.Substring(6, 1));
        curIndex = clickIndex;
        List<AchievementData> tList = getAchievementLevelData(clickIndex, aDataList);
        resetScrollView(tList);
    }

    //领取奖品
    private void GetAwardEvent(GameObject button)
    {
        if (button == null)
        {
            return;
        }

        //load the current data;
        List<AchievementData> levelList = getAchievementLevelData(curIndex, aDataList);

        //find the achievermentData
        int id_btn = int.Parse(button.transform.parent.name.Trim()) - 1;
        // The parent row is named by its 1-based grid position, so row "3" gives Id 2; this relies
        // on a tier's Ids running 0, 1, 2 in the same order the grid draws them.
        AchievementData ad = levelList.Find(delegate(AchievementData p)
        {
            return p.Id == id_btn;
        });

        ad.isGet = true;

        Debug.Log(ad.Describe);

        // Awards above 100 are coins and the rest are energy, so 200 pays coins and 50 pays
        // energy; resetScrollView labels rewards with the same threshold.
        if (ad.awardCount > 100)
        {
            GlobalDataManager.CurrentUser.CurrentUserCoin += ad.awardCount;
        }
        else
        {
            GlobalDataManager.CurrentUser.EnergyCount += ad.awardCount;
            // The energy bar is found as a child named EnergyPanel of this object's parent and is
            // given the new total.
            GameObject energyPanel = transform.parent.FindChild("EnergyPanel").gameObject;
            if(energyPanel != null)
            {
                UIEnergyBarControl energyBarControl = energyPanel.GetComponent<UIEnergyBarControl>();
                energyBarControl.TotalEnergyCount = (float)GlobalDataManager.CurrentUser.EnergyCount;
            }
        }

        GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);

        int index = levelList.FindIndex(delegate(AchievementData p)
        {
            return p.Id == id_btn;
        });

        levelList.RemoveAt(index);
        levelList.Insert(index, ad);

        curCount++;

        HasGet.text = "" + curCount;

        // Only entries already in the saved list get flagged; an achievement absent from it is not
        // added, so the saved string covers only what was loaded.
        for (int i = 0; i < tADList.Count; i++)
        {

            AchievementData itemAd = tADList[i];
            if (itemAd.Id == id_btn && itemAd.Type == curIndex)
            {
                tADList[i].isGet = true;
            }
        }

        GetAwardEffect.transform.position = button.transform.position;
        EffectHelper.play(GetAwardEffect);

        //Save the date
        string list_data = GlobalFunctionManager.AchievementDataListToString(tADList);
        GlobalFunctionManager.saveLocalData(AchievementData.g_KeyName, list_data);

        // The list redraws one second after the claim, unless another tier was chosen meanwhile;
        // until then only this button is hidden.
        StartCoroutine(waitToOpen(curIndex));
        button.gameObject.SetActive(false);
    }


    IEnumerator waitToOpen(int tIndex)
    {
        yield return new WaitForSeconds(1);
        // If the player switched tiers during the wait, the grid is left showing the newly chosen
        // tier.
        if (tIndex != curIndex) yield break;
        List<AchievementData> tList = getAchievementLevelData(tIndex, aDataList);
        resetScrollView(tList);
    }

    //根据成就等级获取对应等级的data;
    List<AchievementData> getAchievementLevelData(int index, List<AchievementData> allDataList)
    {
        // Builds a fresh list on each call and keeps the order of allDataList; this local shadows
        // the tADList field.
        List<AchievementData> tADList = new List<AchievementData>();

        foreach (AchievementData item in allDataList)
        {
            if (index == item.Type)
            {
                tADList.Add(item);
            }
        }

        return tADList;
    }
    #endregion
    #region UI Logic

    void initAllData()
    {
        initButtonEvent();

        Total.text = "" + totalCount;
        HasGet.text = "" + curCount;

        List<AchievementData> tList = getAchievementLevelData(1, aDataList);
        curIndex = 1;
        resetScrollView(tList);

    }

    void initButtonEvent()
    {
        // Wires the four tier buttons, found by fixed paths under AchievementInterface/BtnSystem.
        for (int i = 1; i < 5; i++)
        {
            GameObject button = transform.FindChild("AchievementInterface/BtnSystem/Button" + i).gameObject;
            UIImageButton tbutton = button.GetComponent<UIImageButton>();
            UIEventListener.Get(button).onClick = ClickBtn;

        }


    }
    //重置scrollView;
    void resetScrollView(List<AchievementData> tList)
    {
        // Grid rows are children named "1" to "7", and row i shows tList[i - 1]; GetAwardEvent
        // turns the row name back into an Id.
        Transform grid = scrollview.transform.FindChild("UIGrid");

        for (int i = 1; i <= tList.Count; i++)
        {
            AchievementData tad = tList[i - 1];

            grid.FindChild(i + "").gameObject.SetActive(true);

            UISprite tispt = grid.FindChild(i + "").GetComponent<UISprite>();
            UILabel tlbGetCount = grid.FindChild(i + "/LabelContainer/Gold").GetComponent<UILabel>();
            UILabel tlbLevel = grid.FindChild(i + "/LabelContainer/Level").GetComponent<UILabel>();
            UILabel tlbTitle = grid.FindChild(i + "/LabelContainer/Title").GetComponent<UILabel>();

            GameObject tGetAward = grid.FindChild(i + "/GetAward").gameObject;

            #region describe
            // Describe holds an X where the required count goes, so "Collect X coins" with
            // requrtCount 10 reads "Collect 10 coins". With no X the count is appended, and any
            // text after a second X is dropped.
            string[] tstring = tad.Describe.Split('X');
            if (tstring.Length == 1)
            {
                tlbLevel.text = tstring[0] + tad.requrtCount;
            }
            else
            {
                tlbLevel.text = tstring[0] + tad.requrtCount + tstring[1];
            }
            #endregion

            if (tad.awardCount > 100)
            {
                tlbGetCount.text = "奖励：" + tad.awardCount + "金币";

            }
            else
            {
                tlbGetCount.text = "奖励：" + tad.awardCount + "鸡腿";
            }

            tlbTitle.text = tad.Name;

            // Each row's sprite and HasGet mark are reset first, so a reused row doesn't keep the
            // claimed look of a previous tier.
            tispt.spriteName = "ui_cj_ggdk2";

            grid.FindChild(i + "/HasGet").gameObject.SetActive(false);
            tGetAward.SetActive(tad.canGet);

            // A claimed entry overrides canGet: its claim button hides, and it gets the other
            // sprite and the HasGet mark.
            if (tad.isGet)
            {
                tGetAward.SetActive(false);
                tispt.spriteName = "ui_cj_ggdk";
                grid.FindChild(i + "/HasGet").gameObject.SetActive(true);
            }



        }

        // Rows past the tier's count are hidden from 7 downward, so a five-entry tier hides rows 7
        // and 6.
        if (7 - tList.Count > 0)
        {
            for (int i = 7; i > tList.Count; i--)
            {
                grid.FindChild(i + "").gameObject.SetActive(false);
            }
        }
    }

    #endregion
    #region Interface Event
    void InterfaceShowControl()
    {
        // Both branches check the panel's active state, so setting the same value twice does
        // nothing the second time.
        if (isShow && achievementInterface.activeSelf == false)
        {
            // Rebuilds from the tables and saved progress before every slide-in, and redraws the
            // chosen tier from it.
            AwakeRepick();
            resetScrollView(getAchievementLevelData(curIndex, aDataList));
            uiManager.InterfaceSlideIn(achievementInterface, null, true, null);
        }
        else if (!isShow && achievementInterface.activeSelf == true)
        {
            // The name SlideOutReady and this object are passed to the UI manager; SlideOutReady
            // below deactivates the panel and puts it back at the origin.
            uiManager.InterfaceSlideOut(achievementInterface, "SlideOutReady", false, gameObject);
        }
    }

    private void SlideOutReady()
    {
        achievementInterface.SetActive(false);
        achievementInterface.transform.position = new Vector3(0, 0, 0);
    }
    #endregion

    void CloseButtonOnClick(GameObject button)
    {
        if (button == null)
        {
            return;
        }
        // Goes through the property so that the slide-out runs.
        this.ISShow = false;
    }

}
