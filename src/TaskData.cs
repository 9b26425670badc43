/*
 * Holds one task row. The award "id:count" is parsed on the first read of AwardId or AwardNum and
 * cached. A value of 0 counts as unparsed, so a genuine 0 re-parses on every read, and an award
 * without a colon throws.
 */
using UnityEngine;

[System.Serializable]
public class TaskData : Data
{
    public int type;

    public int param;


    public string award = string.Empty;
    int _awardId;
    public int AwardId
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
    public int AwardNum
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
    public int sorting;

    public string task = string.Empty;

    public int resource;

    void jxAward()
    {
        var str = award.Split(':');
        _awardId = int.Parse(str[0]);
        _awardNum = int.Parse(str[1]);

    }


}
