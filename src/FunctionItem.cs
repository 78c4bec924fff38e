/*
 * Shows one function button whose background sprite is FunctionTarget's icon and passes
 * FunctionTarget to onFunctionBtnClick when the button is clicked. Awake wires the click, and
 * Start applies the icon only if FunctionTarget was assigned before it runs.
 */
using UnityEngine;

public class FunctionItem : MonoBehaviour {

    public delegate void FunctionButtonDelegate(Function function);
    UIButton mFunctionBtn;
    UISprite mFunctionBtnBG;
        
    public Function FunctionTarget;
    public FunctionButtonDelegate onFunctionBtnClick;

	// Use this for initialization
	void Awake ()
    {
        mFunctionBtn = transform.FindChild("FunctionBtn").GetComponent<UIButton>();
        mFunctionBtnBG = mFunctionBtn.transform.FindChild("Background").GetComponent<UISprite>();
        UIEventListener.Get (mFunctionBtn.gameObject).onClick = OnFunctionBtnClick;
	}
	
	void Start () {
        if (FunctionTarget != null)
        {
            mFunctionBtnBG.spriteName = FunctionTarget.IconName;
            mFunctionBtnBG.MakePixelPerfect();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    protected void OnFunctionBtnClick(GameObject button)
    {
        // With no subscriber, the click is ignored.
        if (onFunctionBtnClick != null)
            onFunctionBtnClick(FunctionTarget);
    }
}
