/*
 * Holds one package row whose award is "id:min:max". AwardNum returns a fresh random count each
 * read. Because 1 is added to max for the exclusive int Random.Range, "5:10:20" gives counts from
 * 10 to 20 inclusive. An id of 0 re-parses on every AwardId read.
 */
using UnityEngine;

[System.Serializable]
public class PackageData : Data {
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
    int[] awardNumClamp;
    public int AwardNum {
        get {
            if (awardNumClamp == null) {
                jxAward();
            }
            return Random.Range(awardNumClamp[0], awardNumClamp[1]);

        }
    }

    void jxAward() {
        var str = award.Split(':');
        _awardId = int.Parse(str[0]);
        awardNumClamp = new int[2];
        awardNumClamp[0] = int.Parse(str[1]);
        // An award with fewer than three colon-separated parts throws here.
        awardNumClamp[1] = int.Parse(str[2]) + 1;
    }
}
