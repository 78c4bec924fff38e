/*
 * Plain data for one function entry, shown by FunctionItem.
 */
using UnityEngine;

/// <summary>
/// 功能类
/// </summary>
public class Function
{
    public int ID;
    public string Name;
    public string IconName;
    public bool IsOpen;
}
