/*
 * Holds a parameter string and splits it on commas into a cached string array on first read,
 * without parsing numbers. An empty parameter gives a single empty string.
 */
using UnityEngine;

[System.Serializable]
public class ParameterData : Data
{
    public string parameter = string.Empty;
    private string[] _terraceData;
    public string[] TerraceDataAry
    {
        get
        {
            if (_terraceData == null)
            {
                var ss = parameter.Split(',');
                _terraceData = new string[ss.Length];
                for (var i = 0; i < ss.Length; i++)
                {
                    _terraceData[i] = ss[i];
                }
            }
            return _terraceData;
        }
    }
}
