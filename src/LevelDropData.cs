using UnityEngine;

/// <summary>
/// Serializable lets Unity store these public fields. leveldrop only means something relative to
/// other entries.
/// </summary>
[System.Serializable]
public class LevelDropData:Data
{
    public int productid; //产品ID MN_BS_000C
    public int leveldrop; //关内掉落权重
    public string text;//prof_text
    public string localization;//I2_Localization_Text
}
