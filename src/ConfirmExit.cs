/*
 * Shows and hides a single exit-confirmation dialog through UIManager, keeping it in a static
 * reference so that showOrHide works as a toggle. OK sends the Quit event, and Cancel dismisses
 * the dialog and clears the reference.
 */
using UnityEngine;

public class ConfirmExit : UIComponent
{
    public UIButton okButton;
    public UIButton cancleButton;
    static GameObject confirmExitUI = null;

    public static void showOrHide()
    {
        // A null reference means no dialog is shown, so the first call displays one and the next
        // call closes it.
        if (confirmExitUI == null)
        {
            confirmExitUI = UIManager.getInstance().display(GameContext.getInstance().getMount(), UIType.ConfirmExit, null,null);
        }
        else
        {
            doCancelClick(null);
        }
    }

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(okButton.transform.gameObject).onClick = doOKClick;
        UIEventListener.Get(cancleButton.transform.gameObject).onClick = doCancelClick;
    }

    private void doOKClick(GameObject obj)
    {
        GameContext.getInstance().sendEvent(GameContext.GameEvent.Quit);
    }

    private static void doCancelClick(GameObject obj)
    {
        if (confirmExitUI == null)
        {
            Debug.LogWarning("WARN: confirmExitUI is null!");
            return;
        }

        UIManager.getInstance().dismiss(confirmExitUI);
        confirmExitUI = null;
    }


    // Update is called once per frame
    void Update()
    {
    }
}
