using UnityEngine;

public class NumLabelAnimator : MonoBehaviour
{
    public string Format = "{0:D}";
    UILabel mTargetLabel;
    int mCurrentFrame;
    int mTargetValue;
    int mValue;
    float mStep;
    bool mPlay;

    //动画的长度，帧数
    public int FrameCount = 20;

    /// <summary>
    /// While animating, reads return the target so callers see the final value immediately.
    /// </summary>
    public int Value
    {
        get { return mPlay ? mTargetValue : mValue; }
        set
        {            
            // Restarts from the last settled value mValue, not the displayed one, so a retarget
            // mid-animation jumps back before counting; the same target again leaves it running.
            if (value != (mPlay ? mTargetValue : mValue))
            {
                mTargetValue = value;
                mCurrentFrame = 0;
                // Per-tick increment; 0 to 100 over 20 frames gives 5 per FixedUpdate.
                mStep = ((float)(mTargetValue - mValue)) / FrameCount;
                mPlay = true;           
            }
        }
    }

    //初始化数值
    public void InitValue(int value)
    {
        this.mValue = value;
        mValue = value;
        mPlay = false;
        // Requires Awake to have run, since mTargetLabel is fetched there.
        mTargetLabel.text = string.Format(Format, mValue);
    }

    // Use this for initialization
    void Start()
    {       

    }


    void Awake()
    {
        mTargetLabel = this.gameObject.GetComponent<UILabel>();
        mPlay = false;
        mCurrentFrame = 0;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (mPlay)
        {
            mCurrentFrame++;
            // Truncation toward zero means negative steps can reach the target a frame early; the
            // check below snaps to it.
            int v = (int)(mValue + (mStep * mCurrentFrame));

            if (((mStep >= 0) && (v >= mTargetValue))
                || ((mStep < 0) && (v <= mTargetValue)))
            {
                mPlay = false;
                v = mTargetValue;
                mValue = mTargetValue;
            }
            mTargetLabel.text = string.Format(Format, v);
        }

    }
}
