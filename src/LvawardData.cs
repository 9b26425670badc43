/*
 * Holds one level-reward row. The award text is parsed once into a cached jagged int array: commas
 * separate entries and colons separate fields within an entry. For example, "1:100,2:5" gives
 * [[1,100],[2,5]]. Entries may have different lengths, and any non-numeric field makes int.Parse
 * throw.
 */
using UnityEngine;

[System.Serializable]
public class LvawardData : Data
{
    public int exp;
    public string award = string.Empty;
    private int[][] _awardData;
    public int[][] awardDataAry
    {
        get
        {
            if (_awardData == null)
            {
                var ss = award.Split(',');
                _awardData = new int[ss.Length][];
                for (var i = 0; i < ss.Length; i++)
                {
                    var ssTemp = ss[i].Split(':');
                    var data = new int[ssTemp.Length];
                    for (var j = 0; j < ssTemp.Length; j++)
                    {
                        data[j] = int.Parse(ssTemp[j]);
                    }
                    _awardData[i] = data;


                }

            }
            return _awardData;
        }
    }
}
