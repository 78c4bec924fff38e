/*
 * Adds I18N to every UILabel under this object, including inactive ones.
 */
using UnityEngine;

public class I18NHelper : MonoBehaviour {

    void Awake()
    {
        UILabel[] tmpLabelArray = gameObject.GetComponentsInChildren<UILabel>(true);
        foreach(UILabel item in tmpLabelArray)
        {
            item.gameObject.AddComponent<I18N>();
        }
    }
}
