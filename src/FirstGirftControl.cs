/*
 * Controls the starter gift purchase panel. Awake hides the panel and wires its buy and close
 * buttons, and the ISShow setter slides the panel in or out through the shared AllUIManager, which
 * calls SlideOutReady back on this object to deactivate it. Buying sends a request to the
 * AndroidSDKInterface object, and BuySuccess hides the gift entry button and closes the panel half
 * a second later.
 */
using UnityEngine;

/// <summary>
/// 新手礼包购买界面控制.
/// </summary>
public class FirstGirftControl : MonoBehaviour
{

    GameObject firstGirstInterface;
    /// <summary>
    /// 购买按钮
    /// </summary>
    UIImageButton button;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    UIImageButton closeButton;

    bool isShow;

    public bool ISShow
    {
        get
        {
            return isShow;
        }
        set
        {
            isShow = value;
            InterfaceShowControl();
        }
    }

    AllUIManager uiManager;
    void Awake()
    {
        uiManager = AllUIManager.getInstance();

        firstGirstInterface = this.transform.FindChild("FirstGirftInterface").gameObject;
        firstGirstInterface.SetActive(false);
        button = firstGirstInterface.transform.FindChild("Image Button").GetComponent<UIImageButton>();
        closeButton = firstGirstInterface.transform.FindChild("CloseButton").GetComponent<UIImageButton>();

        UIEventListener.Get(button.gameObject).onClick = GetFirstGift;
        UIEventListener.Get(closeButton.gameObject).onClick = CloseButtonOnClick;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing the A key opens the panel.
        if (Input.GetKeyDown(KeyCode.A))
        {
            ISShow = true;
        }
    }


    /// <summary>
    /// Interfaces the show control.
    /// </summary>
    void InterfaceShowControl()
    {
        if (isShow)
        {
            if (!firstGirstInterface.activeSelf)
            {
                uiManager.InterfaceSlideIn(firstGirstInterface, "InterfaceSlideInReady", false, this.gameObject);
            }
        }
        else
        {
            if (firstGirstInterface.activeSelf)
            {
                uiManager.InterfaceSlideOut(firstGirstInterface, "SlideOutReady", false, this.gameObject);
            }
        }
    }

    /// <summary>
    /// 获得新手礼品html
    /// </summary>
    /// <param name="button">Button.</param>
    void GetFirstGift(GameObject button)
    {
        ChinaMobileMM mm = GameObject.Find("AndroidSDKInterface").GetComponent<ChinaMobileMM>();
        // Passes request code 15 to the component on the AndroidSDKInterface object, which must
        // exist in the scene.
        mm.SendMessageToAndroid(15);
    }

    void WaitToDisplay()
    {
        ISShow = false;
    }

    public void BuySuccess()
    {
        // The entry button is looked for under the top-right anchor first, then under the
        // bottom-left one.
        if (this.transform.parent.FindChild("TopRightAnchor/BigGirftButton") != null)
        {
            this.transform.parent.FindChild("TopRightAnchor/BigGirftButton").gameObject.SetActive(false);
        }
        else
        {
            this.transform.parent.FindChild("BottomLeftAnchor/BigGirftButton").gameObject.SetActive(false);
        }
    
        Invoke("WaitToDisplay", 0.5f);
    }

    void SlideOutReady()
    {
        firstGirstInterface.SetActive(false);
        // Resets the panel's world position to the origin once it is hidden.
        firstGirstInterface.transform.position = new Vector3(0, 0, 0);
    }

    void CloseButtonOnClick(GameObject button)
    {
        ISShow = false;
    }
}
