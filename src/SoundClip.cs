using UnityEngine;

/// <summary>
/// functoin:音效文件id
/// </summary>
public enum SoundClip
{
    /// <summary>
    /// Ids are grouped by thousands per sound kind and cast to int for playback.
    /// </summary>
    BgMusic = 2001,//背景音乐
    cuttingMusic = 3001,//夹绳子
    pullOpenMusic = 3002,//拉开绳子
    failMusic = 4001,//失败音效
    SuccessMusic = 5001,//获胜音效
    UIBtnMusic = 6001,//点击UI按钮音效
}
