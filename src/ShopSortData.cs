/*
 * Holds one shop-sort row whose propid text of colon-separated ids, such as "3:7:9", is parsed
 * once into a cached int array. Any non-numeric part makes int.Parse throw.
 */
using UnityEngine;

[System.Serializable]
public class ShopSortData : Data
{
    public string propid = string.Empty;

    private int[] _itemAry;
    public int randomprice;
    public int[] ItemAry
    {
        get
        {
            if (_itemAry == null)
            {
                var ss = propid.Split(':');
                _itemAry = new int[ss.Length];
                for (var i = 0; i < ss.Length; i++)
                {
                    _itemAry[i] = int.Parse(ss[i]);
                }
            }
            return _itemAry;
        }
    }
}
