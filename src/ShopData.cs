/*
 * Holds one shop row. A price of "-1" becomes −1. Otherwise the text after the first colon is
 * parsed as a float. The award is "id:count", and isRandom is true only when random equals 1.
 * Parsed values are cached, with 0 treated as not yet parsed, so a zero price or award re-parses
 * on each read.
 */
using System.Globalization;
using UnityEngine;
[System.Serializable]
public class ShopData : Data
{

    /// <summary>解锁类型 </summary>
    public int type;//解锁类型

    /// <summary>解锁价格 </summary>
    public string price = string.Empty; //价格
    float _itemPrice;
    public float ItemPrice
    {
        get
        {
            if (_itemPrice == 0)
            {
                jxPrice();
            }
            return _itemPrice;
        }
    }
    void jxPrice()
    {
        if (price == "-1")
        {
            _itemPrice = -1;
        }
        else
        {
            string[] price1 = price.Split(':');
            // With invariant culture, "1:4.99" gives 4.99 on any device. A price with no colon
            // throws IndexOutOfRangeException.
            _itemPrice = float.Parse(price1[1], CultureInfo.InvariantCulture);

        }
    }
    /// <summary>解锁后奖励 </summary>
    public string award = string.Empty;//奖励
    int _awardId;
    public int awardId
    {
        get
        {
            if (_awardId == 0)
            {
                jxAward();
            }

            return _awardId;
        }
    }
    int _awardNum;
    public int awardNum
    {
        get
        {
            if (_awardNum == 0)
            {
                jxAward();
            }
            return _awardNum;
        }
    }
    void jxAward()
    {
        var str = award.Split(':');
        _awardId = int.Parse(str[0]);
        _awardNum = int.Parse(str[1]);

    }

    public string labeltext = string.Empty;
    public string localization = string.Empty;

    public int resource;
    public int random;
    public bool isRandom
    {
        get
        {
            return random == 1;
        }
    }
}
