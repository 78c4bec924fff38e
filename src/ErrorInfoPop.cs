/*
 * A popup that shows an error message, flips open when it appears and flips closed when its shield
 * is clicked. It then dismisses itself through UIManager and runs an optional callback. InitSet
 * relies on the label and background that Awake finds by child path, so it must run after Awake.
 */
using UnityEngine;

public class ErrorInfoPop : UIComponent
{
    private UISprite mBG;
    private UILabel mMsgLabel;
    private GameObject mErrorMSG;
    private bool isPlayTween;

    OnCloseDelegate onCloseDelegate = null;

    public delegate void OnCloseDelegate();

    void Awake()
    {
        mErrorMSG = transform.FindChild("ErrorInfoPop/ErrorMsg").gameObject;
        mBG = transform.FindChild("ErrorInfoPop/ErrorMsg/Background").GetComponent<UISprite>();
        mMsgLabel = transform.FindChild("ErrorInfoPop/ErrorMsg/Label").GetComponent<UILabel>();

        UIEventListener.Get(transform.FindChild("ErrorInfoPop/Shield").gameObject).onClick = OnShieldClick;
    }

    public void InitSet(string text , OnCloseDelegate onCloseDelegate = null)
    {
        this.onCloseDelegate = onCloseDelegate;
        mMsgLabel.text = text;
        Vector2 tmpSize = mMsgLabel.relativeSize;

        // The background is sized to the label's rendered size plus 20 units of padding on each
        // axis. For example, relative size (3,1) at label scale (20,20) gives (80,40,1).
        mBG.transform.localScale = new Vector3(tmpSize.x * mMsgLabel.transform.localScale.x + 20, tmpSize.y * mMsgLabel.transform.localScale.y + 20, 1);
        DontDestroyOnLoad(gameObject);

    }

    // Use this for initialization
    void Start()
    {
        isPlayTween = true;
        iTween.RotateFrom(mErrorMSG, iTween.Hash("x", 90, "time", 0.2f, "easetype", iTween.EaseType.easeInSine, "islocal", true, "oncomplete", "startEnd", "oncompletetarget", gameObject));
    }



    void Update()
    {
    }

    void OnShieldClick(GameObject obj)
    {
        // isPlayTween is set from Start until startEnd runs. While it is set, clicks are ignored
        // during the opening tween, and a second close tween cannot start.
        if (!isPlayTween)
        {
            isPlayTween = true;
            iTween.RotateTo(mErrorMSG, iTween.Hash("x", 90, "time", 0.2f, "easetype", iTween.EaseType.easeInSine, "islocal", true, "oncomplete", "Close", "oncompletetarget", gameObject));
        }
    }

    void startEnd()
    {
        isPlayTween = false;
    }

    void Close()
    {
        // The popup is dismissed before the callback runs.
        UIManager.getInstance().dismiss(gameObject);

        if (onCloseDelegate != null)
        {
            onCloseDelegate();
        }
    }
}
