using UnityEngine;

/// <summary>
/// Loading control.
/// </summary>
public class LoadingControl : MonoBehaviour
{

    /// <summary>
    /// The loading panel.
    /// </summary>
    GameObject loadingPanel;
    /// <summary>
    /// The loading sprite.
    /// </summary>
    UISprite loadingSprite;
    /// <summary>
    /// The loading label.
    /// </summary>
    UILabel loadingLabel;
    /// <summary>
    /// The is show.
    /// </summary>
    bool isShow;
    /// <summary>
    /// 时间间隔
    /// </summary>
    float timeSpan = 0.4f;
    /// <summary>
    /// Gets or sets a value indicating whether this instance is show.
    /// </summary>
    /// <value><c>true</c> if this instance is show; otherwise, <c>false</c>.</value>
    public bool IsShow
    {
        get
        {
            return isShow;
        }
        set
        {
            isShow = value;
            if (isShow)
            {
                loadingPanel.SetActive(true);
            }
            else
            {
                loadingPanel.SetActive(false);
            }
        }
    }

    void Awake()
    {
        loadingPanel = this.transform.FindChild("Panel").gameObject;
        loadingPanel.SetActive(false);
        loadingSprite = loadingPanel.transform.FindChild("LoadingSprite").GetComponent<UISprite>();
        loadingLabel = loadingPanel.transform.FindChild("LoadingLabel").GetComponent<UILabel>();
        loadingLabel.text = "Loading";
        isShow = false;
    }

    private void Start()
    {
    }

    void Update()
    {
        LoadingSceneAnimation();
    }

    /// <summary>
    /// 读取场景时候的动画提示动画
    /// </summary>
    private void LoadingSceneAnimation()
    {
        if (!isShow || !loadingPanel.activeSelf)
        {
            return;
        }
        if (this.timeSpan <= 0)
        {
            // The first dot appears after 0.4 s and the rest every 0.5 s.
            this.timeSpan = 0.5f;
            // The text goes through four states in a loop; any other text stops the animation.
            if (loadingLabel.text.Equals("Loading"))
            {
                loadingLabel.text = "Loading .";
            }
            else if (loadingLabel.text.Equals("Loading ."))
            {
                loadingLabel.text = "Loading . .";
            }
            else if (loadingLabel.text.Equals("Loading . ."))
            {
                loadingLabel.text = "Loading . . .";
            }
            else if (loadingLabel.text.Equals("Loading . . ."))
            {
                loadingLabel.text = "Loading";
            }
        }
        else
        {
            this.timeSpan -= Time.deltaTime;
        }
    }
}
