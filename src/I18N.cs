/*
 * Attached to a UILabel, it swaps the label's font for the one I18NManager supplies at the label's
 * original size. It applies the font right away and again whenever the manager notifies its
 * observers.
 */
using UnityEngine;
using System;

/// <summary>
/// 语言控制类
/// 
/// 绑定在UILabel物体上
/// </summary>
public class I18N : MonoBehaviour, IObserver {

    /// <summary>
    /// 这个脚本是要绑在当前显示的文字物体上的
    /// </summary>
    private UILabel label;
    private int fontHorizontalSpacing;
    private int fontVerticalSpacing;
    private int fontSize = 12;

	// Use this for initialization
	void Start ()
	{
        label = gameObject.GetComponent<UILabel>();
        if (label == null||label.font == null)
        {
            throw new Exception("Not found!");
        }

        // The starting font size is kept so that every later font lookup asks for that same size.
        fontSize = label.font.size;

        I18NManager.getInstance().addObserver(this);
        update(I18NManager.getInstance(), null);
	}

    void OnDestroy()
    {
        // Unregisters so that the manager stops calling update on a destroyed label.
        I18NManager.getInstance().deleteObserver(this);
    }

    #region implement IObserver

    public void update(Observable o, params object[] args)
    {
        I18NManager i18nManager = o as I18NManager;

        label.font = i18nManager.getFont(fontSize);
        label.MakePixelPerfect();
    }
    #endregion
}
