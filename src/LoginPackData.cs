/*
 * Holds one login-pack row whose award text "id:count" is split on the first read of AwardId or
 * AwardNum. A cached 0 counts as unparsed, so a real 0 re-parses on every read.
 */
using UnityEngine;

[System.Serializable]
public class LoginPackData : Data {
    public int waitTime;
    public string award = string.Empty;
    int _awardId;
    public int AwardId {
        get {
            if (_awardId == 0) {
                jxAward();

            }

            return _awardId;
        }
    }
    int _awardNum;
    public int AwardNum {
        get {
            if (_awardNum == 0) {
                jxAward();
            }
            return _awardNum;

        }
    }
    void jxAward() {
        var str = award.Split(':');
        _awardId = int.Parse(str[0]);
        // An award without a colon throws IndexOutOfRangeException here.
        _awardNum = int.Parse(str[1]);

    }
}
