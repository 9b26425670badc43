/*
 * Holds all saved player data as one string-to-string dictionary behind a lazily created
 * singleton. init fills the dictionary through PlayerPrefsExtend.GetValue, and saveData writes it
 * back through PlayerPrefsExtend.Save as a single PlayerPrefs string. Numeric properties insert a
 * default string on first read and save on every set. The list-like string properties keep entries
 * in '+'-separated text and do not save when set. Some of them, on first read, move an older
 * separate PlayerPrefs entry into the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OS_User
{
    /// <summary>
    /// PlayerPrefs key under which PlayerPrefsExtend stores and reads the whole joined dictionary.
    /// </summary>
    public string allData = "AllData";

    static OS_User _manage = null;
    private Dictionary<string, string> _UserDic;
    public Dictionary<string, string> UserDic
    {
        get
        {
            // Until init assigns the loaded dictionary this stays an empty one, so getters called
            // before init return their defaults.
            if (_UserDic == null)
            {
                _UserDic = new Dictionary<string, string>();
            }
            return _UserDic;
        }
        // Replaces the whole dictionary; the next saveData writes exactly this content.
        set { _UserDic = value; }
    }
    /// <summary>
    /// Gets the manage.
    /// </summary>
    /// <value>The manage.</value>
    public static OS_User Mange
    {
        get
        {
            if (_manage == null)
            {
                _manage = new OS_User();
            }
            return _manage;
        }
    }

	///<summary>
	///Loads the data.
	///</summary>
	///Update 1.1版本存储方式修改
	public void init(Action callBack){
        // GetValue calls back synchronously in the shown code, so UserDic is replaced and callBack
        // has run before init returns.
        PlayerPrefsExtend.Interface.GetValue<OS_User>(delegate (Dictionary<string, string> param) {
            UserDic = param;
            if (callBack != null)
            {
                callBack();
            }
        });
        
    }

	public void saveData()
	{
		PlayerPrefsExtend.Interface.Save (UserDic);
	}



	/// <summary>
	/// 关卡进度
	/// </summary>
	public int _usestageID{
		get{ 
			// A missing key gets its default but is not saved until a later saveData; stored text
			// that is not an integer makes int.Parse throw.
			if (!UserDic.ContainsKey ("_usestageID")) {
				UserDic.Add ("_usestageID", "0");
			}
			return  int.Parse(UserDic["_usestageID"]); 
		}
		set{ 
			UserDic["_usestageID"] = value.ToString ();
			saveData ();
		}
	}

	/// <summary>
	/// 当前中国关卡
	/// </summary>
	public int _useChinaID{
		get{ 
			if (!UserDic.ContainsKey ("_useChinaID")) {
				UserDic.Add ("_useChinaID", "1");
			}
			return  int.Parse(UserDic["_useChinaID"]); 
		}
		set{ 
			UserDic["_useChinaID"] = value.ToString ();
			saveData ();
		}
	}

	/// <summary>
	/// 当前美国关卡id
	/// </summary>
	public int _useUSAID{
		get{
			if (!UserDic.ContainsKey ("_useUSAID")) {
				UserDic.Add ("_useUSAID", "17");
			}
			return int.Parse(UserDic["_useUSAID"]); 
		}
		set{ 
			UserDic["_useUSAID"] = value.ToString ();
			saveData ();
		}
	}

	/// <summary>
	/// 已通过关卡id
	/// </summary>
	public string stageID{
		// Copies the value stored under "user.STAGEID" into UserDic once, saves it and deletes that
		// key. This setter does not save, so changes persist only on a later saveData.
		get{ 
			if (!UserDic.ContainsKey ("stageID")) {
                string oldStageID = PlayerPrefs.GetString("user.STAGEID", "0");
                PlayerPrefs.DeleteKey("user.STAGEID");
                UserDic.Add ("stageID", oldStageID);
                saveData ();
			}
			return   UserDic["stageID"]; }
		set {
            UserDic["stageID"] = value;
		}
	}

    public int[] UserStageIDArray
    {
        get
        {
            // Spaces are turned back into '+' and written to stageID, then empty pieces are
            // skipped. "0 3++5" becomes "0+3++5" and yields [0, 3, 5], and the default "0" yields
            // [0].
            stageID = stageID.Replace (' ', '+');
            string[] stageIDListStr = stageID.Split('+');
            List<int> stageIDList = new List<int>();
            for (int i = 0; i < stageIDListStr.Length; i++) {
                if (!string.IsNullOrEmpty(stageIDListStr[i])) {
                    stageIDList.Add(int.Parse(stageIDListStr[i]));
                }
            }
            return stageIDList.ToArray();
        }
    }

    /// <summary>
    /// Appends the id only when UserStageIDArray does not hold it yet. From "0+3", adding 5 gives
    /// "0+3+5" and adding 3 changes nothing. Only a later saveData stores the result.
    /// </summary>
    public void addStageID(int curstageID) {
        bool isHave = true;
        for (int i = 0; i < UserStageIDArray.Length;i++) {
            if (UserStageIDArray[i].Equals(curstageID)) {
                isHave = false;
                break;
            }
        }
        if (isHave)
        {
            stageID = stageID + "+" + curstageID;
        }
    }

    /// <summary>
    /// Holds "key=score" pairs joined by '+', defaulting to "0=0"; unlike stageID, the getter does
    /// not save after moving the old entry.
    /// </summary>
    public string finishDic {
        get {
            if (!UserDic.ContainsKey("finishDic"))
            {
                string finishText = PlayerPrefs.GetString("user.FINISHDIC", "0=0");
                PlayerPrefs.DeleteKey("user.FINISHDIC");
                UserDic.Add("finishDic", finishText);
            }
            return UserDic["finishDic"];
        }
        set {
            UserDic["finishDic"] = value;
        }
    }

    public Dictionary<int, string> UserFinishDic
    {
        get
        {
            // Each non-empty piece must contain '=' after an integer key, and keys must not
            // repeat, or parsing throws.
            finishDic = finishDic.Replace(' ', '+');
            string[] finishAry = finishDic.Split('+');
            Dictionary<int, string> resultDic =new Dictionary<int,string>();
            for (int i = 0; i < finishAry.Length; i++)
            {
                if (!string.IsNullOrEmpty(finishAry[i]))
                {
                    string[] finishKVAry = finishAry[i].Split ('=');
                    int curKey = int.Parse(finishKVAry[0]);
                    string curValue = finishKVAry[1];
                    resultDic.Add(curKey, curValue);
                }
            }
            return resultDic;
        }
    }

    public void addFinishNum(int _key,string _score) {
        bool isHave = true;
        string curAddItem = _key + "=" + _score;
        // An existing key is updated in the parsed dictionary and the whole text is rebuilt in its
        // enumeration order, while a new key is appended. From "0=0+4=120", (4, "150") gives
        // "0=0+4=150" and (7, "90") gives "0=0+4=120+7=90".
        Dictionary<int, string> curFinishDic = UserFinishDic;
        if (curFinishDic.ContainsKey(_key))
        {
            isHave = false;
            curFinishDic[_key] = _score;
            List<string> finishItems = new List<string>();
            foreach (KeyValuePair<int, string> curKv in curFinishDic)
            {
                finishItems.Add(curKv.Key + "=" + curKv.Value);
            }
            finishDic = string.Join("+", finishItems.ToArray());
        }
        if (isHave)
        {
            finishDic = finishDic + "+" + curAddItem;
        }
    }

    /// <summary>
    /// 背景图片
    /// </summary>
    public int useBgSprite{
        get {
            if (!UserDic.ContainsKey("useBgSprite")) {
                UserDic.Add("useBgSprite", "0");
            }
            return  int.Parse(UserDic["useBgSprite"]);
            }
        set {UserDic["useBgSprite"] = value.ToString();
            saveData ();
        }
    }

    /// <summary>
    /// 背景音乐
    /// </summary>
    public int useBgMusic{
        get {
            if (!UserDic.ContainsKey("useBgMusic")) {
                UserDic.Add("useBgMusic", "1002");
            }
            return int.Parse(UserDic["useBgMusic"]);
            }
        set { UserDic["useBgMusic"] = value.ToString();
            saveData();
        }
    }

    /// <summary>
    /// 0：成人1：儿童
    /// </summary>
    public int countryNow {
        get {
            if (!UserDic.ContainsKey("countryNow"))
            {
                UserDic.Add("countryNow", "1");
            }
            return int.Parse(UserDic["countryNow"]);
            }
        set { UserDic["countryNow"] = value.ToString();
            saveData();
        }
    }
    
    //使用物品
    public int _useSkin{
        get {
			if (!UserDic.ContainsKey ("_useSkin")) {
				UserDic.Add ("_useSkin", "1");
			}
			return int.Parse(UserDic["_useSkin"]); }
        set { UserDic["_useSkin"] = value.ToString();
            saveData();
        }
    }

    /// <summary>
    /// 物品购买记录
    /// </summary>
    public string skins
    {
        get
        {
            if (!UserDic.ContainsKey("skins"))
            {
                // Moves the old entry on first read as stageID does, defaulting to "1", but
                // without saving.
                string skins = PlayerPrefs.GetString("user.PGECHHLCICE", "1");
                PlayerPrefs.DeleteKey("user.PGECHHLCICE");
                UserDic.Add("skins", skins);
            }
            return UserDic["skins"];
        }
        set
        {
            UserDic["skins"] = value;
        }
    }
    public int[] UserSkinArray
    {
        get
        {
            skins = skins.Replace(' ', '+');
            string[] skinListStr = skins.Split('+');
            List<int> skinList = new List<int>();
            for (int i = 0; i < skinListStr.Length; i++)
            {
                if (!string.IsNullOrEmpty(skinListStr[i]))
                {
                    skinList.Add(int.Parse(skinListStr[i]));
                }
            }
            return skinList.ToArray();
        }
    }
    /// <summary>
    /// Same rule as addStageID: from "1+2", adding 4 gives "1+2+4" and adding 2 changes nothing.
    /// </summary>
    public void addSkin(int skinId)
    {
        bool isHave = true;
        for (int i = 0; i < UserSkinArray.Length; i++)
        {
            if (UserSkinArray[i].Equals(skinId))
            {
                isHave = false;
                break;
            }
        }
        if (isHave)
        {
            skins = skins + "+" + skinId;
        }
    }
    
    public int UserFirstGame {
        get {
            if (!UserDic.ContainsKey("UserFirstGame"))
            {
                UserDic.Add("UserFirstGame", "0");
            }
            return int.Parse(UserDic["UserFirstGame"]);
        }
        set {
            UserDic["UserFirstGame"] = value.ToString();
            saveData();
        }
    }

    public string UserLanguage {
        get
        {
            if (!UserDic.ContainsKey("UserLanguage"))
            {
                UserDic.Add("UserLanguage", string.Empty);
            }
            return UserDic["UserLanguage"];
        }
        // Unlike the numeric properties, setting the language does not save.
        set { UserDic["UserLanguage"] = value; }
    }
}
