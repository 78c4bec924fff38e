/*
 * Drives a combo bar that, in a normal battle, fills while a combo count is fed into newValue and
 * drains otherwise, and in the SuperScene stage only drains from full. Awake picks the stage from
 * GlobalDataManager.ChangeSceneName, Start and the CurrentScene setter derive the per-step rates,
 * and FixedUpdate moves the bar only while the game is unpaused and in the Gaming state. Filling
 * the bar to 1 hides it and loads the SuperScene stage; draining the SuperScene bar to exactly 0
 * loads the normal battle again and counts the visit in GlobalDataManager.enterSuperSceneTimes,
 * which makes later normal drains faster. Other code can read notComboAttack and CanGoSuperScene
 * to learn how the bar ended.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Combo attack bar.
/// </summary>
public class ComboAttackBar : MonoBehaviour
{
    /// <summary>
    /// 进度条的最大值
    /// </summary>
    int totalValue = 3000;
    /// <summary>
    /// Normal-stage drain in bar units per second; the bar spans totalValue units, so 18 of 3000 is
    /// 0.6 % of the bar per second. GetMinusValuePerSec raises it by 5 for each recorded SuperScene
    /// visit.
    /// </summary>
    int minusValue = 18;
    
    /// <summary>
    /// Danmge显示特效
    /// </summary>
    GameObject showEffect;

    /// <summary>
    /// Danmge精灵
    /// </summary>
    GameObject showSprite;


    /// <summary>
    /// 进度条是否显示
    /// </summary>
    bool isShow;

    /// <summary>
    /// 进度条是否显示
    /// </summary>
    public bool IsShow
    {
        get
        {
            return this.isShow;
        }
        set
        {
            this.isShow = value;
            // Applies the change at once: true restarts the bar at its stage's start value (and in
            // the normal stage runs the four-second intro first), false hides it.
            ShowProgressBar();
        }
    }

    /// <summary>
    /// Gets or sets the total value.
    /// </summary>
    /// <value>The total value.</value>
    public int TotalValue
    {
        get { return totalValue; }
        // Changing it does not rescale percentPerTime or percentPerTimeUnder until InitializeData
        // runs again, while the unit thresholds in MinusValue and new fills in AddValue use the
        // new total right away.
        set { totalValue = value; }
    }

    /// <summary>
    /// The progress bar.
    /// </summary>
    UIProgressBar progressBar;

    bool canGoSuperScene = false;

    /// <summary>
    /// We get.
    /// </summary>
    public bool CanGoSuperScene
    {
        get
        {
            return canGoSuperScene;
        }
    }

    /// <summary>
    /// 连击数，作条增加值的参考
    /// </summary>
    public int newValue;

    /// <summary>
    /// 条没有满的情况
    /// </summary>
    public bool notComboAttack = false;
    
    /// <summary>
    /// 每一帧的梯度
    /// </summary>
    float percentPerTime;
    /// <summary>
    /// Slower drain used in the normal stage once fewer than minusValue units remain;
    /// InitializeData sets it to 5 units per second.
    /// </summary>
    float percentPerTimeUnder;

    /// <summary>
    /// 这局是第几次进入超级关
    /// </summary>
    int goToSuperSceneTimes;

    public enum SceneType
    {
        NormalScene,
        SuperScene
    }
    
    /// <summary>
    /// 闯过的是普通关卡，还是超级关卡，打怪用的
    /// </summary>
    SceneType currentScene;

    public SceneType CurrentScene
    {
        get
        {
            return currentScene;
        }
        set
        {
            this.currentScene = value;
            // Switching the stage reruns InitializeData, which resets the bar and its rates and
            // again adds the visit bonus onto the current minusValue.
            InitializeData();
        }
    }

    /// <summary>
    /// The UI manager.
    /// </summary>
    AllUIManager uiManager;
    
    void Awake()
    {
        this.progressBar = this.transform.FindChild("ComboAttackBar").GetComponent<UIProgressBar>();
        this.showEffect = this.transform.FindChild("ShowEffect").gameObject;
        this.showSprite = this.transform.FindChild("ShowSprite").gameObject;

        // The stage name set before the scene load decides the mode: the SuperScene bar starts
        // visible, while the normal bar stays hidden until IsShow is set to true.
        if (GlobalDataManager.ChangeSceneName.Equals("SuperScene"))
        {
            this.currentScene = SceneType.SuperScene;
            this.progressBar.gameObject.SetActive(true);
            showEffect.SetActive(false);
            showSprite.SetActive(false);
        }
        else
        {
            this.currentScene = SceneType.NormalScene;
            this.progressBar.gameObject.SetActive(false);
            showEffect.SetActive(false);
            showSprite.SetActive(false);
        }
    }

    private void Start()
    {
        // Initialize the date
        InitializeData();
    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    private void FixedUpdate()
    {
        // uiManager is assigned in InitializeData, which Start runs before the first FixedUpdate.
        if (!GlobalDataManager.g_isPause && this.uiManager.CurrentGameState == AllUIManager.GameState.Gaming)
        {
            // Control progress bar
            BarValueControl();
        }
    }

    /// <summary>
    /// 闪烁dangme
    /// </summary>
    IEnumerator ShowBarInNormalScene()
    {
        this.showEffect.SetActive(true);
        EffectHelper.play(this.showEffect);
        // The bar stays inactive through this intro, so BarValueControl leaves its value untouched
        // for these four seconds.
        yield return new WaitForSeconds(3.0f);

        this.showSprite.SetActive(true);
        AllUIManager.getInstance().DynamicShow(this.showSprite, false, string.Empty, this.gameObject);
        yield return new WaitForSeconds(1.0f);

        this.showSprite.SetActive(false);
        this.showEffect.SetActive(false);

        this.progressBar.gameObject.SetActive(true);
    }

    /// <summary>
    /// Initializes the data.
    /// </summary>
    private void InitializeData()
    {
        this.canGoSuperScene = false;

        // Get the ui manager
        this.uiManager = UICamera.mainCamera.GetComponentInChildren<AllUIManager>();

        // Runs before the normal rate below is computed, so that rate uses the adjusted
        // minusValue.
        GetMinusValuePerSec();

        switch (currentScene)
        {
            case SceneType.NormalScene:
                // Initialize
                this.progressBar.value = 0.5f;
                // 一秒钟减速条值
                this.percentPerTime = MinusPercentPerSecond(this.minusValue);
                // Example with totalValue 3000: minusValue 18 drains 0.6 % of the bar per second,
                // and the under-threshold rate of 5 drains about 0.17 %.
                this.percentPerTimeUnder = MinusPercentPerSecond(5);
                break;
            case SceneType.SuperScene:
                // Initialize the progress bar
                this.progressBar.value = 1f;
                // 进度条显示
                this.isShow = true;
                // 150 of 3000 units per second empties the full bar in 20 seconds.
                this.percentPerTime = MinusPercentPerSecond(150);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Gets the minus value per sec.
    /// </summary>
    void GetMinusValuePerSec()
    {
        // 按照这局的进超级关的次数来修改 递减数；
        goToSuperSceneTimes = GlobalDataManager.enterSuperSceneTimes;
        if (goToSuperSceneTimes != 0)
        {
            // Example: after two visits, 18 becomes 28. The sum builds on the current field value,
            // so each call adds again.
            this.minusValue += goToSuperSceneTimes * 5;
        }
    }

    /// <summary>
    /// Shows the progress bar.
    /// </summary>
    void ShowProgressBar()
    {
        if (isShow)
        {
            if (this.currentScene == SceneType.NormalScene)
            {
                this.progressBar.value = 0.5f;
                StartCoroutine(ShowBarInNormalScene());
            }
            else
            {
                this.progressBar.gameObject.SetActive(true);
                this.progressBar.value = 1f;
            }
        }
        else
        {
            this.progressBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Bars the value control.
    /// </summary>
    void BarValueControl()
    {
        // An inactive bar is either hidden or still in its intro, so nothing changes.
        if (!this.progressBar.gameObject.activeSelf)
        {
            return;
        }
        switch (currentScene)
        {
            case SceneType.NormalScene:
                // Any positive combo count fills the bar; draining only resumes once AddValue has
                // used the count up and reset newValue to 0.
                if (newValue > 0)
                {
                    AddValue();
                }
                else
                {
                    MinusValue();
                }
                break;
            case SceneType.SuperScene:
                MinusValue();
                break;
            default:
                break;
        }
    }

    // 条满的比例
    float addPercent;

    //条一直既加的值
    float hadAddPercent;

    // 每帧加的比例
    float addPercentPer = 0.005f;

    /// <summary>
    /// Adds the value.
    /// </summary>
    void AddValue()
    {
        if (newValue > 0)
        {
            if (!this.progressBar.gameObject.activeSelf)
            {
                this.progressBar.gameObject.SetActive(true);
            }

            // The target is fixed from newValue at the first step of a fill; changes to newValue
            // before that fill ends do not alter it.
            if (addPercent == 0)
            {
                addPercent = (float)newValue / (float)totalValue;
            }

            // 一秒钟，不管连击数

            if (hadAddPercent < addPercent)
            {
                // The bar rises a fixed 0.005 per fixed step regardless of combo size: a target of
                // 150 of 3000 units (0.05) takes about ten steps, and the last step can overshoot
                // the target by up to 0.005.
                this.progressBar.value += this.addPercentPer;

                this.hadAddPercent += addPercentPer;

                if (this.progressBar.value >= 1f || hadAddPercent >= addPercent)
                {
                    // Clearing all three ends the fill, so the next fixed step drains until a new
                    // combo count arrives.
                    this.hadAddPercent = 0;
                    this.addPercent = 0;
                    this.newValue = 0;
                    if (this.progressBar.value >= 1f)
                    {
                        this.notComboAttack = true;
                        this.progressBar.gameObject.SetActive(false);
                        // Sets only the field, so ShowProgressBar does not run again; the bar was
                        // deactivated on the line above.
                        this.isShow = false;
                        GoToSuperScene();

                        // We goto the super scene.
                        this.canGoSuperScene = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Minuses the percent per second.
    /// </summary>
    /// <returns>The percent per second.</returns>
    /// <param name="value">Value.</param>
    float MinusPercentPerSecond(int value)
    {
        // Fixed steps per second, truncated to int: a 0.02 s fixed step gives 50.
        int t = (int)(1 / Time.fixedDeltaTime);

        double d = value / System.Convert.ToDouble(this.totalValue);

        // Returns the fraction of the bar removed per fixed step: value 18 with totalValue 3000
        // gives 0.006 / 50 = 0.00012.
        return (float)(d / t);
    }

    /// <summary>
    /// Minuses the value.
    /// </summary>
    void MinusValue()
    {
        switch (currentScene)
        {
            case SceneType.NormalScene:

                // 往下减的时候，如果连击值小于18；后面的速度；
                if (this.progressBar.value * this.totalValue >= this.minusValue)
                {
                    // Converts the fraction to units: at 0.5 with a total of 3000 there are 1500
                    // units, which is above 18, so the normal rate applies.
                    this.progressBar.value -= this.percentPerTime;
                }
                else if (this.progressBar.value * this.totalValue < this.minusValue
                    && this.progressBar.value * this.totalValue >= 5)
                {
                    // Between 5 and minusValue units the slower rate applies, for example at 15
                    // units (value 0.005).
                    this.progressBar.value -= this.percentPerTimeUnder;
                }

                // Below 5 units the bar snaps to 0 and is hidden through the IsShow setter, which
                // ends the combo.
                if (this.progressBar.value == 0 || this.progressBar.value * this.totalValue < 5)
                {
                    this.progressBar.value = 0;
                    // 打怪是一直连击
                    notComboAttack = true;
                    this.IsShow = false;

                }

                break;
            case SceneType.SuperScene:
                if (this.progressBar.value > 0)
                {
                    this.progressBar.value -= this.percentPerTime;
                    // The return to the normal stage happens only when the value reads exactly 0
                    // after the subtraction.
                    if (this.progressBar.value == 0)
                    {
                        ReturenToNormalScene();
                        notComboAttack = true;
                        this.IsShow = false;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Goes to the super scene.
    /// </summary>
    void GoToSuperScene()
    {
        // Pauses before loading; when the state is not Gaming, the method returns here after
        // switching the music and loads nothing.
        GlobalDataManager.g_isPause = true;
        Camera.main.transform.GetComponent<AudioManager>().MusicName = AudioManager.eMusicName.GotoSuperScene;
        if (this.uiManager.CurrentGameState != AllUIManager.GameState.Gaming)
        {
            return;
        }

        UnityEngine.Object loadingSceneObj = Utils.loadObject("Prefabs/Effects", "LoadingScene");
        GameObject loadingSceneGM = (GameObject)Instantiate(loadingSceneObj);
        loadingSceneGM.GetComponent<LoadingSceneController>().isSuperScene = true;
        // 改变显示给用户的信息；
        GlobalDataManager.ChangeSceneName = "SuperScene";

        // Runs after ChangeSceneName is set, so the next ComboAttackBar's Awake starts in
        // SuperScene mode.
        Utils.saveScene();

        GlobalDataManager.gCurCensorshipId = Utils.random(40, 42);
        // Expects an object tagged Monster in the scene; its curMonster is stored for the
        // SuperScene stage.
        GameObject go = GameObject.FindGameObjectWithTag("Monster");

        GlobalDataManager.SpuerSceneMonster = go.GetComponent<PKMonsterControl>().curMonster;

        GlobalDataManager.g_isPause = false;

        // 保存血量
        GlobalDataManager.MonsterCurBlood = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>().CurrentEnemyBlood;
        // Both blood values are read from the UIController under the UI camera's UIPanel and kept
        // in GlobalDataManager across the load.
        GlobalDataManager.HeroCurBlood = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>().CurrentHeroBlood;
    }

    /// <summary>
    /// Returens to normal scene.
    /// </summary>
    void ReturenToNormalScene()
    {
        // Restores the normal stage id saved in gNormalCurCensorshipId, replacing the one
        // GoToSuperScene picked.
        GlobalDataManager.gCurCensorshipId = GlobalDataManager.gNormalCurCensorshipId;
        // 进入加载场景.
        UnityEngine.Object loadingSceneObj = Utils.loadObject("Prefabs/Effects", "LoadingScene");
        GameObject loadingSceneGM = (GameObject)Instantiate(loadingSceneObj);
        loadingSceneGM.GetComponent<LoadingSceneController>().isSuperScene = false;
        GlobalDataManager.ChangeSceneName = "BattleScene2";
        // GetMinusValuePerSec reads this count, so each completed SuperScene visit speeds up the
        // next normal drain by 5 units per second.
        GlobalDataManager.enterSuperSceneTimes++;
        GlobalDataManager.isComefromSpuerScene = true;
        
        Utils.loadScene();
        GlobalDataManager.g_isPause = false;

        // 还原已经伤害的血量
        GlobalDataManager.HeroCurBlood = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>().CurrentHeroBlood;
        GlobalDataManager.MonsterCurBlood = UICamera.mainCamera.transform.FindChild("UIPanel").GetComponent<UIController>().CurrentEnemyBlood;
    }
}
