using UnityEngine;

/// <summary>
/// Keeps the coin, score and checkpoint values loaded from PlayerPrefs in static fields, and hooks
/// the main UI click.
/// </summary>
public class CheckPointMgt : MonoBehaviour
{
    public ObjectType objType;
    public GameObject MainUI;

    public static int coin;  //所有关卡已经获得的金币
    public static int integral; //所有关卡获得的积分
    public static string checkpoint;//关卡
    private static CheckPointMgt instance;
    private GameObject catchObject;
    RewardHelper rHelper; 

    public static CheckPointMgt getInstnce()
    {
        if (instance == null)
        {
            // Awake stores the scene's component. With none in the scene, the instance is created
            // with new instead of AddComponent, so it is not attached to any GameObject.
            instance = new CheckPointMgt();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        // With no saved value, the default is 0, and the checkpoint defaults to an empty string.
        coin = PlayerPrefs.GetInt("coin", 0);
        integral = PlayerPrefs.GetInt("integral", 0);
        checkpoint = PlayerPrefs.GetString("checkpoint", string.Empty);

        // 如果为空
        if (MainUI == null)
        {
            MainUI = GameObject.Find("MainUI");
        }
        // UIEventListener.Get adds the NGUI listener to MainUI if needed. Assigning onClick
        // replaces any click handler that was already set.
        UIEventListener.Get(MainUI).onClick = OnBGClick;
    }

    void Start()
    {
        rHelper = RewardHelper.getInstance();
    }

    void OnBGClick(GameObject btn)
    {

    }

    void Update()
    {
    }
}
