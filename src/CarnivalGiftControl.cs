/*
 * Runs an egg-smashing lottery panel: holding the pointer on one of three eggs raises a wobbling
 * hammer, and releasing it swings the hammer, whose iTween completion calls BreakReady. BreakReady
 * checks that the user has a free draw or 3000 coins, then starts two coroutines. Lottery, after
 * 0.5 s, charges the draw, picks a prize slot in the grid, shows a copy of that slot's sprite over
 * the broken egg and grants the reward. LotteryTheOtherEgg, after 2 s, reveals two other slot
 * sprites over the remaining eggs and shows the refresh button; it reads lotteryIndex and
 * currentBreakEgg as left by Lottery, so the 0.5 s delay must stay shorter than the 2 s one.
 * DataInitAtShow resets eggs, tweens and award clones whenever the panel is shown or refreshed,
 * and Update drives touch handling and a random idle egg shake every three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 嘉年华界面控制类。
/// </summary>
public class CarnivalGiftControl : MonoBehaviour
{
    /// <summary>
    /// 嘉年华界面。
    /// </summary>
    public GameObject CarnivalGiftInterface;
    /// <summary>
    /// 滚动视图对象。
    /// </summary>
    public GameObject scrollViewObject;
    /// <summary>
    /// Cached from scrollViewObject in InitDataControl; Scroll is called by the next and previous
    /// buttons with 0.2 and -0.2, and by Lottery with 0.44 and -0.44 to bring the won slot into
    /// view.
    /// </summary>
    private UIScrollView scrollView;
    /// <summary>
    /// First UIGrid under the scroll view; its children are the prize slots addressed by
    /// lotteryIndex, and each slot needs a child named Sprite, which is cloned as the award
    /// picture.
    /// </summary>
    private UIGrid uiGrid;
    /// <summary>
    /// 第一个砸开的蛋。
    /// </summary>
    public GameObject firstEgg;
    /// <summary>
    /// 第二个砸开的蛋。
    /// </summary>
    public GameObject secondEgg;
    /// <summary>
    /// 第三个砸开的蛋。
    /// </summary>
    public GameObject thirdEgg;
    /// <summary>
    /// Found or instantiated on first use by BuyCoinButtonOnClick and reused afterwards.
    /// </summary>
    private GameObject buyCoinInterface;
    /// <summary>
    /// 免费次数。
    /// </summary>
    public UILabel timesUILabel;
    /// <summary>
    /// 锤子精灵对象。
    /// </summary>
    public GameObject hammerSprite;
    /// <summary>
    /// Built once in InitDataControl and handed to every PunchRotation call; its tween name
    /// EggShake is what EggShakeControl stops by.
    /// </summary>
    private Hashtable eggShakeHT;
    private bool startToBreak = false;
    /// <summary>
    /// Gate for TouchTheEgg: true after DataInitAtShow, set false by BreakReady even when the draw
    /// is refused, so a further break needs DataInitAtShow to run again on show or refresh.
    /// </summary>
    private bool canBreakEgg = true;
    /// <summary>
    /// Seconds left until the next idle shake; it counts down by Time.deltaTime and is put back to
    /// 3 after each shake.
    /// </summary>
    private float timeSpanForEggShake = 3f;
    /// <summary>
    /// 下一个按钮。
    /// </summary>
    public UIImageButton nextButton;
    /// <summary>
    /// 上一个按钮。
    /// </summary>
    public UIImageButton previousButton;
    /// <summary>
    /// 购买按钮。
    /// </summary>
    public UIImageButton buyCoinButton;
    /// <summary>
    /// 金币的总数。
    /// </summary>
    public UILabel totalCoinLabel;
    /// <summary>
    /// 关闭按钮。
    /// </summary>
    public UIImageButton closeButton;
    private AllUIManager uiManager;
    /// <summary>
    /// Reused every frame while the mouse button is held; the collider in hitInfo decides which egg
    /// is targeted.
    /// </summary>
    private Ray ray;
    private RaycastHit hitInfo;
    /// <summary>
    /// Resting rotation of the hammer, read once in InitDataControl and restored before each swing
    /// and in BreakReady.
    /// </summary>
    private Vector3 hammerRotation;
    /// <summary>
    /// 当前砸的蛋。
    /// </summary>
    private GameObject currentBreakEgg;
    /// <summary>
    /// 砸开的蛋的效果。
    /// </summary>
    private GameObject breakEggEffect;
    /// <summary>
    /// Burst effects for the first, second and third egg positions, played when that egg is hidden
    /// in Lottery or LotteryTheOtherEgg.
    /// </summary>
    private GameObject eggBreakEffect_1;
    private GameObject eggBreakEffect_2;
    private GameObject eggBreakEffect_3;
    /// <summary>
    /// Every award clone made by Lottery and LotteryTheOtherEgg; DataInitAtShow destroys them and
    /// CloseButtonOnClick stops their bobbing tween.
    /// </summary>
    private List<GameObject> awards = new List<GameObject>();
    private GameObject prohibitInterface;
    /// <summary>
    /// 刷新按钮。
    /// </summary>
    private UIImageButton refreshButton;
    /// <summary>
    /// 血液精灵对象。
    /// </summary>
    private GameObject bloadSprite;
    /// <summary>
    /// Prize slot chosen by LotteryControl, always 2 through 7; it indexes the grid children and
    /// selects the reward in SaveInfo.
    /// </summary>
    private int lotteryIndex;
    private bool isShow;
    private GameObject gameObj;
    /// <summary>
    /// Refresh button scale captured before DynamicDisplay so that ChangeScaleReady can put it
    /// back.
    /// </summary>
    private Vector3 oldScale;

    /// <summary>
    /// 是否显示嘉年华界面。
    /// </summary>
    public bool IsShow
    {
        get
        {
            return this.isShow;
        }
        // Assigning runs InterfaceShowControl, which slides the panel in or out only when the new
        // value differs from the panel's active state.
        set
        {
            this.isShow = value;
            InterfaceShowControl();
        }
    }

    /// <summary>
    /// Finds child objects by fixed paths, so each path must exist in the hierarchy, and wires the
    /// five button click handlers; it runs before Start, which uses these references.
    /// </summary>
    void Awake()
    {
        uiManager = AllUIManager.getInstance();
        breakEggEffect = transform.FindChild("CarnivalGiftInterface/EggBreakEffect").gameObject;
        eggBreakEffect_1 = CarnivalGiftInterface.transform.FindChild("EggEffect_1").gameObject;
        eggBreakEffect_2 = CarnivalGiftInterface.transform.FindChild("EggEffect_2").gameObject;
        eggBreakEffect_3 = CarnivalGiftInterface.transform.FindChild("EggEffect_3").gameObject;
        bloadSprite = scrollViewObject.transform.FindChild("UIGrid/Sprite_01/BloadSprite").gameObject;
        refreshButton = CarnivalGiftInterface.transform.FindChild("RefreshButton").GetComponent<UIImageButton>();

        UIEventListener.Get(nextButton.gameObject).onClick = this.NextButtonOnClick;
        UIEventListener.Get(previousButton.gameObject).onClick = this.PreviousButtonOnClick;
        UIEventListener.Get(closeButton.gameObject).onClick = this.CloseButtonOnClick;
        UIEventListener.Get(buyCoinButton.gameObject).onClick = this.BuyCoinButtonOnClick;
        UIEventListener.Get(refreshButton.gameObject).onClick = this.RefreshButtonOnClick;
    }

    void Start()
    {
        // Caches components and labels first, then puts the eggs, hammer and effects in the same
        // starting state used on every show.
        InitDataControl();

        DataInitAtShow();
    }

    private void InitDataControl()
    {
        scrollView = scrollViewObject.GetComponent<UIScrollView>();
        // Labels are filled from the current user here; afterwards Lottery updates the free-times
        // label and SaveInfo the coin label.
        timesUILabel.text = GlobalDataManager.CurrentUser.FreeLotteryTimes.ToString();
        uiGrid = scrollViewObject.GetComponentInChildren<UIGrid>();
        eggShakeHT = EggShakeHashtable();
        // Taken before any swing so the hammer can always be returned to this rest angle.
        hammerRotation = hammerSprite.transform.localEulerAngles;
        totalCoinLabel.text = GlobalDataManager.CurrentUser.CurrentUserCoin.ToString();
    }

    private void DataInitAtShow()
    {
        // Returns the panel to its pre-break state: hammer hidden, all three eggs shown upright,
        // effects, highlight and refresh button hidden, and breaking allowed again.
        hammerSprite.SetActive(false);
        firstEgg.SetActive(true);
        secondEgg.SetActive(true);
        thirdEgg.SetActive(true);
        breakEggEffect.SetActive(false);
        bloadSprite.SetActive(false);
        canBreakEgg = true;
        refreshButton.gameObject.SetActive(false);
        
        currentBreakEgg = null;
        // Shake tweens can leave the eggs rotated, so their angles are zeroed.
        firstEgg.transform.localEulerAngles = Vector3.zero;
        secondEgg.transform.localEulerAngles = Vector3.zero;
        thirdEgg.transform.localEulerAngles = Vector3.zero;
        // Award clones are destroyed, entries that already compare equal to null are skipped, and
        // the list is emptied.
        if (awards.Count != 0)
        {
            foreach (GameObject go in awards)
            {
                if (go != null)
                {
                    Destroy(go);
                }
            }
        }
        awards.Clear();
        // Removing every iTween component stops the looping break shake from EggBreakHashtable and
        // any idle shake, which would otherwise keep running on the re-shown eggs.
        foreach (iTween iTw in firstEgg.GetComponents<iTween>())
        {
            Destroy(iTw);
        }
        foreach (iTween iTw in secondEgg.GetComponents<iTween>())
        {
            Destroy(iTw);
        }
        foreach (iTween iTw in thirdEgg.GetComponents<iTween>())
        {
            Destroy(iTw);
        }
    }

    void Update()
    {
        // Both steps keep running while CarnivalGiftInterface is inactive, because that interface
        // is a child of this object rather than the object itself.
        TouchTheEgg();
        EggShakeControl();
    }

    /// <summary>
    /// 蛋晃动控制。
    /// </summary>
    private void EggShakeControl()
    {
        if (timeSpanForEggShake <= 0f)
        {
            // The upper bound of Range is exclusive, so the pick is 1, 2 or 3, and each case
            // shakes the two eggs other than the first, second or third respectively; for example,
            // 2 shakes the first and third.
            int shakeEggIndex = UnityEngine.Random.Range(1, 4);
            if (shakeEggIndex == 1)
            {
                ShakeEgg(thirdEgg);
                ShakeEgg(secondEgg);
            }
            else if (shakeEggIndex == 2)
            {
                ShakeEgg(firstEgg);
                ShakeEgg(thirdEgg);
            }
            else
            {
                ShakeEgg(firstEgg);
                ShakeEgg(secondEgg);
            }
            // Stopping by the tween name EggShake keeps the selected egg still while the hammer is
            // over it.
            if (currentBreakEgg != null)
            {
                iTween.StopByName(currentBreakEgg, "EggShake");//如果选中了某一个蛋则该蛋停止晃动
            }
            // The 3 s gap is longer than the 1 s punch, so idle shakes on the same egg don't
            // overlap.
            timeSpanForEggShake = 3f;
        }
        else
        {
            timeSpanForEggShake -= Time.deltaTime;
        }
    }

    private void ShakeEgg(GameObject obj)
    {
        // Uses the shared EggShake settings: a 1 s punch of 10 degrees about z.
        iTween.PunchRotation(obj, eggShakeHT);
    }

    /// <summary>
    /// 锤子晃动
    /// </summary>
    /// <param name="easeType">晃动类型。</param>
    /// <param name="speed">速度</param>
    /// <param name="loopType">循环类型。</param>
    /// <param name="onCompleteMethod">晃动完成之后调用的方法。</param>
    private void ShakeHammer(iTween.EaseType easeType, float speed, iTween.LoopType loopType, string onCompleteMethod)
    {
        // Rotates toward 20 degrees about z; with pingPong this is the wobble while the button is
        // held, and with none plus an oncomplete name it is the release swing that ends in
        // BreakReady.
        iTween.RotateTo(hammerSprite, HammerShakeHashtable(easeType, speed, loopType, onCompleteMethod));
    }

    /// <summary>
    /// 就绪，对蛋砸开进行控制
    /// </summary>
    private void BreakReady()
    {
        // Reached through the oncomplete name set on the release swing, so the method must keep
        // the name BreakReady.
        UnityEngine.Camera.main.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.BreakEgg;
        // Breaking is blocked from here on, even if the draw is refused below.
        canBreakEgg = false;
        hammerSprite.SetActive(false);
        hammerSprite.transform.localEulerAngles = hammerRotation;
        // A draw is refused only when coins are under 3000 and no free draw is left: coins 2500
        // with one free draw passes, and coins 3000 with none passes, since 3000 - 3000 = 0 is not
        // below zero, and later drops to 0.
        if ((GlobalDataManager.CurrentUser.CurrentUserCoin - 3000 < 0) && GlobalDataManager.CurrentUser.FreeLotteryTimes < 1)
        {
            Debug.Log("金币不足！");
            GlobalFunctionManager.ShowTips("金币不足 请购买", 1f, transform.parent);
            BuyCoinButtonOnClick(buyCoinButton.gameObject);
            return;
        }
        // This shake loops until DataInitAtShow destroys the egg's iTween components.
        iTween.ShakeRotation(currentBreakEgg, EggBreakHashtable());
        // Lottery sets lotteryIndex after 0.5 s and LotteryTheOtherEgg reads it after 2 s, so the
        // correct order rests only on these two delays.
        StartCoroutine(Lottery(0.5f));
        StartCoroutine(LotteryTheOtherEgg());
    }

    /// <summary>
    /// 在砸的蛋不变的情况下更换其他的蛋的图片。
    /// </summary>
    /// <returns>枚举。</returns>
    private IEnumerator LotteryTheOtherEgg()
    {
        yield return new WaitForSeconds(2.0f);
        // lotteryIndex is at least 2, so Range(0, lotteryIndex) is never empty; the first decoy
        // comes from a slot before the won one.
        GameObject sprite_1 = uiGrid.transform.GetChild(UnityEngine.Random.Range(0, lotteryIndex)).gameObject.transform.FindChild("Sprite").gameObject;
        GameObject sprite_2;
        // The second decoy comes from a slot after the won one unless the won slot is the last
        // child; for example, winning slot 7 in an eight-slot grid takes both decoys from slots 0
        // to 6, where both can land on the same slot.
        if (lotteryIndex == uiGrid.transform.childCount - 1)
        {
            sprite_2 = uiGrid.transform.GetChild(UnityEngine.Random.Range(0, lotteryIndex)).gameObject.transform.FindChild("Sprite").gameObject;
        }
        else
        {
            sprite_2 = uiGrid.transform.GetChild(UnityEngine.Random.Range(lotteryIndex + 1, uiGrid.transform.childCount)).gameObject.transform.FindChild("Sprite").gameObject;
        }
        Vector3 toPos_1;
        Vector3 toPos_2;

        // The two eggs that weren't hit are hidden with their burst effects, and their positions,
        // raised 0.2 and shifted -1 on z, hold the decoys.
        if (currentBreakEgg.name == firstEgg.name)
        {
            toPos_1 = new Vector3(secondEgg.transform.position.x, secondEgg.transform.position.y + 0.2f, secondEgg.transform.position.z - 1f);
            toPos_2 = new Vector3(thirdEgg.transform.position.x, thirdEgg.transform.position.y + 0.2f, thirdEgg.transform.position.z - 1f);

            secondEgg.SetActive(false);
            thirdEgg.SetActive(false);
            EffectHelper.play(eggBreakEffect_2);
            EffectHelper.play(eggBreakEffect_3);
        }
        else if (currentBreakEgg.name == secondEgg.name)
        {
            toPos_1 = new Vector3(firstEgg.transform.position.x, firstEgg.transform.position.y + 0.2f, firstEgg.transform.position.z - 1f);
            toPos_2 = new Vector3(thirdEgg.transform.position.x, thirdEgg.transform.position.y + 0.2f, thirdEgg.transform.position.z - 1f);

            firstEgg.SetActive(false);
            thirdEgg.SetActive(false);
            EffectHelper.play(eggBreakEffect_1);
            EffectHelper.play(eggBreakEffect_3);
        }
        else
        {
            toPos_1 = new Vector3(firstEgg.transform.position.x, firstEgg.transform.position.y + 0.2f, firstEgg.transform.position.z - 1f);
            toPos_2 = new Vector3(secondEgg.transform.position.x, secondEgg.transform.position.y + 0.2f, secondEgg.transform.position.z - 1f);

            firstEgg.SetActive(false);
            secondEgg.SetActive(false);
            EffectHelper.play(eggBreakEffect_1);
            EffectHelper.play(eggBreakEffect_2);
        }
        // Each clone is parented to the interface, keeps the source slot's layer, gets UISprite
        // depth 25 and half scale, and is named Award.
        GameObject Obj_1 = (GameObject)Instantiate(sprite_1);
        Obj_1.transform.parent = CarnivalGiftInterface.transform;
        Obj_1.layer = sprite_1.layer;
        Obj_1.GetComponent<UISprite>().depth = 25;
        Obj_1.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        Obj_1.transform.position = toPos_1;
        Obj_1.name = "Award";
        Obj_1.SetActive(true);
        GameObject Obj_2 = (GameObject)Instantiate(sprite_2);
        Obj_2.transform.parent = CarnivalGiftInterface.transform;
        Obj_2.layer = sprite_2.layer;
        Obj_2.GetComponent<UISprite>().depth = 25;
        Obj_2.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        Obj_2.transform.position = toPos_2;
        Obj_2.name = "Award";
        Obj_2.SetActive(true);

        // Tracked so that DataInitAtShow destroys the decoys on refresh or re-show.
        awards.Add(Obj_1);
        awards.Add(Obj_2);
        // Each clone bobs 0.05 down and back from where it was placed.
        iTween.MoveTo(Obj_1, MoveToHashtable(Obj_1.transform.position));
        iTween.MoveTo(Obj_2, MoveToHashtable(Obj_2.transform.position));
        // The refresh button appears only after the won award and both decoys are out.
        uiManager.DynamicShow(refreshButton.gameObject, true, string.Empty, this.gameObject);
    }

    /// <summary>
    /// 发生砸开抽奖的情况。
    /// </summary>
    /// <returns>枚举。</returns>
    private IEnumerator Lottery(float time)
    {
        // The time parameter is the delay after the break shake starts before the draw is charged
        // and the prize shown.
        yield return new WaitForSeconds(time);

        EffectHelper.play(currentBreakEgg);
        GlobalDataManager.hehe = true;
        // A free draw is spent before coins; the free-times label is refreshed here, while the
        // coin label is refreshed at the end of SaveInfo.
        if (GlobalDataManager.CurrentUser.FreeLotteryTimes >= 1)
        {
            GlobalDataManager.CurrentUser.FreeLotteryTimes--;
            timesUILabel.text = GlobalDataManager.CurrentUser.FreeLotteryTimes.ToString();
        }
        else
        {
            GlobalDataManager.CurrentUser.CurrentUserCoin -= 3000;
        }
        // Saved right after charging and before the prize is chosen.
        GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
        LotteryControl();
        GameObject sprite = uiGrid.transform.GetChild(lotteryIndex).gameObject.transform.FindChild("Sprite").gameObject;
        // The highlight moves onto the won slot and is centered at local zero.
        bloadSprite.transform.parent = uiGrid.transform.GetChild(lotteryIndex).gameObject.transform;
        bloadSprite.transform.localPosition = new Vector3(0f, 0, 0);
        bloadSprite.SetActive(true);
        // Slots 5 to 7 scroll the same way as the next button, by 0.44, only while the view's
        // local x is above -354; slot 2 scrolls back only when local x is at or below -300; slots
        // 3 and 4 leave the view as is.
        if (lotteryIndex > 4)
        {
            if (scrollViewObject.transform.localPosition.x > -354f)
            {
                scrollView.Scroll(0.44f);
            }
        }
        else if (lotteryIndex <= 2)
        {
            if(scrollViewObject.transform.localPosition.x<= -300)
            {
                scrollView.Scroll(-0.44f);
            }
        }
        // The egg is hidden first, but its position still gives the award spot below.
        currentBreakEgg.SetActive(false);
        if (currentBreakEgg.name == firstEgg.name)
        {
            EffectHelper.play(eggBreakEffect_1);
        }
        else if (currentBreakEgg.name == secondEgg.name)
        {
            EffectHelper.play(eggBreakEffect_2);
        }
        else
        {
            EffectHelper.play(eggBreakEffect_3);
        }
        // The award spot is 0.2 above the egg and 1 less on z, the same offset used for the
        // decoys.
        Vector3 toPos = new Vector3(currentBreakEgg.transform.position.x, currentBreakEgg.transform.position.y + 0.2f,
            currentBreakEgg.transform.position.z - 1f);
        GameObject Obj = (GameObject)Instantiate(sprite);
        Obj.transform.parent = CarnivalGiftInterface.transform;
        Obj.layer = sprite.layer;
        Obj.GetComponent<UISprite>().depth = 25;
        Obj.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        Obj.transform.position = toPos;
        Obj.name = "Award";
        Obj.SetActive(true);
        awards.Add(Obj);
        // The break effect plays at the award spot rather than at the egg's centre.
        breakEggEffect.transform.position = toPos;
        breakEggEffect.SetActive(true);
        EffectHelper.play(breakEggEffect);
        iTween.MoveTo(Obj, MoveToHashtable(Obj.transform.position));
        // Grants the reward for the chosen slot and refreshes the coin label.
        SaveInfo(lotteryIndex);
    }

    /// <summary>
    /// 保存相关信息。
    /// </summary>
    /// <param name="lotteryIndex">抽奖下标。</param>
    private void SaveInfo(int lotteryIndex)
    {
        // Each slot from 2 to 7 grants one fixed reward, saves the user and shows a tip; any other
        // index grants nothing and only refreshes the coin label.
        Debug.Log("lotteryIndex:" + lotteryIndex);
        string tipString = string.Empty;
        if (lotteryIndex == 2)
        {
            GlobalDataManager.hehe = true;
            GlobalDataManager.CurrentUser.EnergyCount += 5;
            GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);

            // The energy bar under the UI camera's UIPanel/EnergyPanel is given the new total so
            // that it shows the added energy.
            GameObject _objEnergy = UICamera.mainCamera.transform.FindChild("UIPanel/EnergyPanel").gameObject;
            if (_objEnergy != null)
            {
                UIEnergyBarControl _energyBarControl = _objEnergy.GetComponent<UIEnergyBarControl>();
                _energyBarControl.TotalEnergyCount = (float)GlobalDataManager.CurrentUser.EnergyCount;
            }

            tipString = "恭喜获得5个体力值";
            GlobalFunctionManager.ShowTips(tipString, 0.0f, transform.parent);
        }
        else if (lotteryIndex == 3)
        {
            GlobalDataManager.hehe = true;
            GlobalDataManager.CurrentUser.EnergyCount += 20;
            GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);

            GameObject _objEnergy = UICamera.mainCamera.transform.FindChild("UIPanel/EnergyPanel").gameObject;
            if (_objEnergy != null)
            {
                UIEnergyBarControl _energyBarControl = _objEnergy.GetComponent<UIEnergyBarControl>();
                _energyBarControl.TotalEnergyCount = (float)GlobalDataManager.CurrentUser.EnergyCount;
            }

            tipString = "恭喜获得20个体力值，运气不错哦！";
            GlobalFunctionManager.ShowTips(tipString, 0.0f, transform.parent);
        }
        else if (lotteryIndex == 4)
        {
            GlobalDataManager.hehe = true;
            // Find needs a GameProps entry named bomb, and the slot 5 branch likewise needs one
            // named locator.
            GlobalDataManager.CurrentUser.GameProps.Find(p => p.Name == "bomb").Count += 5;
            GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
            tipString = "恭喜获得5个炸弹道具";
            GlobalFunctionManager.ShowTips(tipString, 0.0f, transform.parent);
        }
        else if (lotteryIndex == 5)
        {
            GlobalDataManager.hehe = true;
            GlobalDataManager.CurrentUser.GameProps.Find(p => p.Name == "locator").Count++;
            GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
            tipString = "恭喜获得1个瞄准器道具";
            GlobalFunctionManager.ShowTips(tipString, 0.0f, transform.parent);
        }
        else if (lotteryIndex == 6)
        {
            GlobalDataManager.hehe = true;
            GlobalDataManager.CurrentUser.CurrentUserCoin += 188;
            GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
            tipString = "恭喜获得188个金币";
            GlobalFunctionManager.ShowTips(tipString, 0.0f, transform.parent);
        }
        else if (lotteryIndex == 7)
        {
            GlobalDataManager.hehe = true;
            GlobalDataManager.CurrentUser.CurrentUserCoin += 3888;
            GlobalFunctionManager.SaveUserInfo(GlobalDataManager.CurrentUser);
            tipString = "恭喜获得3888个金币，运气太好了！";
            GlobalFunctionManager.ShowTips(tipString, 0.0f, transform.parent);
        }
        // Runs for every index, so it also shows the 3000-coin charge made in Lottery.
        totalCoinLabel.text = GlobalDataManager.CurrentUser.CurrentUserCoin.ToString();
    }

    /// <summary>
    /// 产生UpAndDown这个命名的哈希表。
    /// </summary>
    /// <param name="pos">点。</param>
    /// <returns>哈希表。</returns>
    private Hashtable MoveToHashtable(Vector3 pos)
    {
        Hashtable hashtable = new Hashtable();
        // The target is 0.05 below pos, and pingPong turns the 2 s move into an endless bob; the
        // name UpAndDown lets CloseButtonOnClick stop it.
        hashtable.Add("name", "UpAndDown");
        hashtable.Add("easeType", iTween.EaseType.easeInOutSine);
        hashtable.Add("loopType", iTween.LoopType.pingPong);
        hashtable.Add("position", new Vector3(pos.x, pos.y - 0.05f, pos.z));
        hashtable.Add("time", 2f);
        hashtable.Add("ignoretimescale", true);//不受时间缩放比例的影响
        return hashtable;
    }

    /// <summary>
    /// 触碰蛋。
    /// </summary>
    private void TouchTheEgg()
    {
        // Nothing reacts once a break has started, until DataInitAtShow runs again.
        if (!canBreakEgg) return;
        if (Input.GetMouseButton(0))
        {
            // While the button is held, each frame raycasts from the UI camera; the hammer's local
            // x of 8, 145 or 290 places it over the first, second or third egg.
            ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            
            if (Physics.Raycast(ray, out hitInfo) == true)
            {
                gameObj = hitInfo.collider.gameObject;
                // Eggs are matched by name, not by reference.
                if (gameObj.name == firstEgg.name)
                {
                    hammerSprite.transform.localPosition = new Vector3(8, hammerSprite.transform.localPosition.y
                        , hammerSprite.transform.localPosition.z);
                    currentBreakEgg = firstEgg;
                }
                else if (gameObj.name == secondEgg.name)
                {
                    hammerSprite.transform.localPosition = new Vector3(145, hammerSprite.transform.localPosition.y
                        , hammerSprite.transform.localPosition.z);
                    currentBreakEgg = secondEgg;
                }
                else if (gameObj.name == thirdEgg.name)
                {
                    hammerSprite.transform.localPosition = new Vector3(290, hammerSprite.transform.localPosition.y
                        , hammerSprite.transform.localPosition.z);
                    currentBreakEgg = thirdEgg;
                }
                else
                {
                    // Any other hit hides the hammer but keeps the last chosen egg in
                    // currentBreakEgg.
                    hammerSprite.SetActive(false);
                    return;
                }
                hammerSprite.SetActive(true);
                // Restarted on every frame the button is held, as a pingPong wobble at speed 30.
                ShakeHammer(iTween.EaseType.linear, 30, iTween.LoopType.pingPong, string.Empty);
            }
            else
            {
                hammerSprite.SetActive(false);
            }
        }
        else if (Input.GetMouseButtonUp(0) && canBreakEgg)
        {
            // On the release frame the wobble is stopped, the hammer reset to rest and swung with
            // easeOutBack at speed 300; its completion calls BreakReady, which acts on whichever
            // egg was last chosen.
            iTween.Stop(hammerSprite);
            startToBreak = false;
            hammerSprite.transform.localEulerAngles = hammerRotation;
            ShakeHammer(iTween.EaseType.easeOutBack, 300, iTween.LoopType.none, "BreakReady");
        }
    }

    /// <summary>
    /// 抽奖的控制。
    /// </summary>
    private void LotteryControl()
    {
        // Draws stage by stage; Range(1, 101) gives 1 to 100, so 7 of 100 values pick slot 2, and
        // the next two stages give slot 3 at 3 of 100 and slot 4 at 7 of 100.
        int randomNumber = UnityEngine.Random.Range(1, 101);
        if (randomNumber <= 7)
        {
            lotteryIndex = 2;   
        }
        else
        {
            randomNumber = UnityEngine.Random.Range(1,101);
            if (randomNumber <= 3)
            {
                lotteryIndex = 3;
            }
            else
            {
                randomNumber = UnityEngine.Random.Range(1, 101);
                if (randomNumber <= 7)
                {
                    lotteryIndex = 4;
                }
                else
                {
                    // Range(1, 26) gives 1 to 25, so slot 5 takes 3 of 25 (12 percent); Range(1,
                    // 21) then gives slot 6 at 13 of 20 (65 percent), and Range(1, 51) gives slot
                    // 7 at 3 of 50 (6 percent).
                    randomNumber = UnityEngine.Random.Range(1,26);
                    if (randomNumber <= 3)
                    {
                        lotteryIndex = 5;
                    }
                    else
                    {
                        randomNumber = UnityEngine.Random.Range(1, 21);
                        if (randomNumber <= 13)
                        {
                            lotteryIndex = 6;
                        }
                        else
                        {
                            randomNumber = UnityEngine.Random.Range(1, 51);
                            if (randomNumber <= 3)
                            {
                                lotteryIndex = 7;
                            }
                            else
                            {
                                // When every stage misses, one last roll from 1 to 100 splits into
                                // the same percentages: 1 to 7 for slot 2, 8 to 10 for slot 3, 11
                                // to 17 for slot 4, 18 to 29 for slot 5, 30 to 94 for slot 6 and
                                // 95 to 100 for slot 7, so lotteryIndex always ends between 2 and
                                // 7.
                                randomNumber = UnityEngine.Random.Range(1, 101);
                                if (randomNumber <= 7)
                                {
                                    lotteryIndex = 2;
                                }
                                else if (randomNumber <= 10)
                                {
                                    lotteryIndex = 3;
                                }
                                else if (randomNumber <= 17)
                                {
                                    lotteryIndex = 4;
                                }
                                else if (randomNumber <= 29)
                                {
                                    lotteryIndex = 5;
                                }
                                else if (randomNumber <= 94)
                                {
                                    lotteryIndex = 6;
                                }
                                else
                                {
                                    lotteryIndex = 7;
                                }
                            }
                        }
                    }
                }  
            }
        }
    }

    /// <summary>
    /// 蛋的晃动效果的哈希表。
    /// </summary>
    /// <returns></returns>
    private Hashtable EggShakeHashtable()
    {
        Hashtable ht = new Hashtable();
        // The name EggShake lets EggShakeControl stop the shake on the selected egg.
        ht.Add("name", "EggShake");
        ht.Add("easeType", iTween.EaseType.punch);
        ht.Add("loopType", iTween.LoopType.none);
        ht.Add("amount", new Vector3(0f, 0f, 10f));
        ht.Add("time", 1f);
        ht.Add("ignoretimescale",true);//不受时间缩放比例的影响
        return ht;
    }

    /// <summary>
    /// 蛋破的效果的哈希表。
    /// </summary>
    /// <returns></returns>
    private Hashtable EggBreakHashtable()
    {
        // Unnamed and looping, so only removing the iTween components in DataInitAtShow ends it.
        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.easeOutExpo);
        ht.Add("loopType", iTween.LoopType.loop);
        ht.Add("time", 1f);
        ht.Add("amount",new Vector3(0f,0,15f));
        ht.Add("ignoretimescale", true);//不受时间缩放比例的影响
        return ht;
    }

    /// <summary>
    /// 锤子晃动的哈希表。
    /// </summary>
    /// <param name="easeType">晃动类型。</param>
    /// <param name="speed">速度。</param>
    /// <param name="loopType">循环类型。</param>
    /// <param name="onCompleteMethod">晃动完成之后调用的方法。</param>
    /// <returns></returns>
    private Hashtable HammerShakeHashtable(iTween.EaseType easeType, float speed, iTween.LoopType loopType,string onCompleteMethod)
    {
        Hashtable hashtable = new Hashtable();
        // Named HammerShake; the rotation target is fixed at 20 degrees on z, and speed sets the
        // pace instead of a fixed time.
        hashtable.Add("name", "HammerShake");
        hashtable.Add("easeType", easeType);
        hashtable.Add("loopType", loopType);
        hashtable.Add("rotation", new Vector3(0f, 0f, 20f));
        hashtable.Add("speed", speed);

        // oncomplete is added only for a non-empty name, and iTween then calls that method by name
        // on this GameObject.
        if (!string.IsNullOrEmpty(onCompleteMethod))
        {
            hashtable.Add("oncomplete", onCompleteMethod);
            hashtable.Add("oncompletetarget", this.gameObject);

        }
        hashtable.Add("ignoretimescale", true);
        return hashtable;
    }

    /// <summary>
    /// 得到能量向能量槽飞的哈希表。
    /// </summary>
    /// <param name="obj">飞完后事件的参数。</param>
    /// <param name="toPos">飞向的位置。</param>
    /// <param name="onCompleteMethod">飞完后的一个事件。</param>
    /// <returns>哈希表。</returns>
    private Hashtable GetEnenrgyFlyHashtable(GameObject obj, Vector3 toPos, string onCompleteMethod)
    {
        Hashtable hashtable = new Hashtable();
        // Moves to toPos in 1 s; when a completion name is given, obj is passed to that method as
        // its parameter.
        hashtable.Add("easeType", iTween.EaseType.easeOutSine);
        hashtable.Add("loopType", iTween.LoopType.none);
        hashtable.Add("time", 1f);
        hashtable.Add("position", toPos);

        if (!string.IsNullOrEmpty(onCompleteMethod))
        {
            hashtable.Add("oncomplete", onCompleteMethod);
            hashtable.Add("oncompleteparams", obj);
            hashtable.Add("oncompletetarget", this.gameObject);
        }

        hashtable.Add("ignoretimescale", true);
        return hashtable;
    }

    /// <summary>
    /// 界面显示控制。
    /// </summary>
    private void InterfaceShowControl()
    {
        // Acts only on a change: showing resets the eggs before sliding in, and hiding slides out
        // with SlideOutReady as the completion.
        if (isShow && !CarnivalGiftInterface.activeSelf)
        {
            DataInitAtShow();
            uiManager.InterfaceSlideIn(CarnivalGiftInterface, string.Empty, true, null);
        }
        else if (!isShow && CarnivalGiftInterface.activeSelf)
        {
            // SlideOutReady is referred to only by this string, so its name must stay in step with
            // it.
            uiManager.InterfaceSlideOut(CarnivalGiftInterface, "SlideOutReady", false, this.gameObject);
        }
    }

    private void SlideOutReady()
    {
        // After the slide-out finishes, the panel is deactivated and its local position reset to
        // the origin.
        CarnivalGiftInterface.SetActive(false);
        CarnivalGiftInterface.transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 下一个按钮的点击事件。
    /// </summary>
    /// <param name="button">下一个按钮。</param>
    public void NextButtonOnClick(GameObject button)
    {
        if (button == null) return;
        // A positive step, the same sign Lottery uses with 0.44 for the high slots.
        scrollView.Scroll(0.2f);
    }

    /// <summary>
    /// 上一个按钮的点击事件。
    /// </summary>
    /// <param name="button">上一个一个按钮。</param>
    public void PreviousButtonOnClick(GameObject button)
    {
        if (button == null) return;
        scrollView.Scroll(-0.2f);
    }
    
    /// <summary>
    /// 关闭按钮事件。
    /// </summary>
    /// <param name="button">关闭按钮。</param>
    private void CloseButtonOnClick(GameObject button)
    {
        if (button == null) return;
        // Award bobbing is stopped by its UpAndDown name, but the clones stay until DataInitAtShow
        // runs on the next show.
        breakEggEffect.SetActive(false);
        if (awards.Count != 0)
        {
            foreach (GameObject go in awards)
            {
                iTween.StopByName(go, "UpAndDown");
            }
        }
        // Triggers the slide-out through InterfaceShowControl.
        IsShow = false;
    }

    /// <summary>
    /// 购买按钮点击事件。
    /// </summary>
    /// <param name="button">购买按钮。</param>
    private void BuyCoinButtonOnClick(GameObject button)
    {
        if (button == null) return;
        // The lottery panel is hidden before the buy-coin panel is shown and is not reactivated
        // here.
        CarnivalGiftInterface.SetActive(false);
        if (buyCoinInterface == null)
        {
            // An instance already under the interface's grandparent is reused; Unity appends
            // (Clone) to the names of instantiated objects.
            Transform tran = CarnivalGiftInterface.transform.parent.transform.parent.FindChild("BuyCoinInterface(Clone)");
            if (tran == null)
            {
                // Otherwise the prefab is loaded from Resources and placed on the 2dUI layer under
                // the UI camera's UIPanel, at unit scale and at the origin.
                UnityEngine.Object obj = Resources.Load("Prefabs/UI/BuyCoinInterface");

                buyCoinInterface = (GameObject)Instantiate(obj);
                obj = null;
                buyCoinInterface.layer = LayerMask.NameToLayer("2dUI");
                buyCoinInterface.transform.parent = UICamera.mainCamera.transform.FindChild("UIPanel");
                buyCoinInterface.transform.localScale = new Vector3(1, 1, 1);
                buyCoinInterface.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                buyCoinInterface = tran.gameObject;
            }
        }
        // Shown every time, whether the instance was just created or cached.
        buyCoinInterface.GetComponent<BuyCoinInterfaceControl>().ISShow = true;
    }

    /// <summary>
    /// 刷新按钮点击事件。
    /// </summary>
    /// <param name="button">刷新按钮。</param>
    private void RefreshButtonOnClick(GameObject button)
    {
        // Same coin and free-draw rule as BreakReady, checked before the eggs are reset.
        if ((GlobalDataManager.CurrentUser.CurrentUserCoin - 3000 < 0) && GlobalDataManager.CurrentUser.FreeLotteryTimes < 1)
        {
            GlobalFunctionManager.ShowTips("金币不足 请购买", 1f, transform.parent);
            BuyCoinButtonOnClick(buyCoinButton.gameObject);
            return;
        }
        // The reset destroys the awards, restores the eggs and reopens breaking.
        DataInitAtShow();
        oldScale = button.transform.localScale;
        uiManager.DynamicDisplay(button, false,"ChangeScaleReady",this.gameObject);
    }

    private void ChangeScaleReady(GameObject obj)
    {
        // Completion for DynamicDisplay: hides the refresh button and restores the scale saved in
        // oldScale.
        Debug.Log(obj.name);
        obj.SetActive(false);
        obj.transform.localScale = oldScale;      
    }
}
