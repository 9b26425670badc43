/*
 * Holds one guide-notification row. TipsManage copies its three text columns as step strings and
 * content as the last guided step.
 */
using UnityEngine;

[System.Serializable]
public class NotifyData : Data
{
    public string remark = string.Empty;// 提示
    public string Column4 = string.Empty;// 提示
    public string Column5 = string.Empty;// 提示

    public int content;
}
