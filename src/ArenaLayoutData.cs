/// <summary> 主循环关卡布局配置 </summary>
[System.Serializable]
public class ArenaLayoutData : Data
{
    /// <summary> 关卡</summary>
    public int checkpoint;
    /// <summary> 表关卡布局参数 </summary>
    public string parameter = string.Empty;
    /// <summary> 该层允许切割次数 </summary>
    public int CuttingTimes;

    /// <summary>
    /// Kept as raw text; nothing in this class parses it.
    /// </summary>
    public string starClass = string.Empty;
    /// <summary> 能够切割的数量 </summary>
    public int clearance;
    private int[] _parameterArray;
    /// <summary> 音乐 </summary>
    public int music;

    /// <summary> 场景背景 </summary>
    public int background;

    /// <summary> 是否有Boss关</summary>
    public int boss;

    /// <summary>
    /// Layout numbers for this checkpoint, parsed from the comma-separated parameter on first read
    /// and then cached.
    /// </summary>
    public int[] parameterArray
    {
        get
        {
            if (_parameterArray == null)
            {
                var ss = parameter.Split(',');
                _parameterArray = new int[ss.Length];
                for (int i = 0; i < ss.Length; i++)
                {
                    // A piece that is empty or not a number makes int.Parse throw on first access.
                    _parameterArray[i] = int.Parse(ss[i]);
                }


            }
            return _parameterArray;
        }
    }

}
