using UnityEngine;

/// <summary>
/// Ids start at 1001 and are passed to createWindow, so each must stay unique.
/// </summary>
public enum WindowID
{
    SetingUI = 1001,//设置界面
    CheckpointUI = 1002,//关卡界面
    SkinUI = 1003,//换肤界面
    LanguageUI = 1004,//切换语言面板
}
