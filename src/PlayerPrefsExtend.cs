/*
 * Reads and writes the player dictionary kept by OS_User in PlayerPrefs. When one of two marker
 * keys exists, GetValue moves data out of older per-property keys. Otherwise it parses the single
 * joined string stored under OS_User's allData key. Either way it hands the dictionary to its
 * callback synchronously. Save and Saves join a dictionary back into comma-separated "key#value"
 * pairs under that same key. The component lives on a scene-persistent GameObject created on first
 * access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public class PlayerPrefsExtend : MonoBehaviour
{
    private static PlayerPrefsExtend _ppe;
    public static PlayerPrefsExtend Interface
    {
        get
        {
            if (_ppe == null)
            {
                GameObject obj = new GameObject();
                obj.name = "PlayerPrefsExtend";
                _ppe = obj.AddComponent<PlayerPrefsExtend>();
                DontDestroyOnLoad(obj);
            }
            return _ppe;
        }
    }

    public void GetValue<T>(Action<Dictionary<string, string>> callBack) where T : new()
    {
        Dictionary<string, string> dicText = new Dictionary<string, string>();
        if (PlayerPrefs.HasKey("user._gem") || PlayerPrefs.HasKey("user.MCODCDDDOOP"))
        {
            // For each public property of T, a "user."-prefixed key is read with the getter
            // matching the property type and stored under the name getfiedlName gives. The key is
            // then deleted, even for types the switch skips.
            T temp = new T();
            Type type = temp.GetType();
            PropertyInfo[] info = type.GetProperties();
            for (int i = 0; i < info.Length; i++)
            {
                string str = "user." + info[i].Name;
                if (PlayerPrefs.HasKey(str))
                {
                    switch (info[i].PropertyType.Name)
                    {
                        case "String":
                            dicText.Add(getfiedlName(info[i].Name), PlayerPrefs.GetString(str));
                            break;
                        case "Int32":
                        case "Int64":
                        case "Int":
                        case "uInt":
                            // Negative stored integers become 0; floats use the invariant culture
                            // so a decimal point, not a comma, reaches the dictionary.
                            int value = PlayerPrefs.GetInt(str) >= 0 ? PlayerPrefs.GetInt(str) : 0;
                            dicText.Add(getfiedlName(info[i].Name), value.ToString());
                                break;
                        case "Single":
                        case "Float":
                            dicText.Add(getfiedlName(info[i].Name), PlayerPrefs.GetFloat(str).ToString(CultureInfo.InvariantCulture));
                            break;
                    }
                    PlayerPrefs.DeleteKey(str);
                }
            }
            // The keys that start the move go too, so that it runs once.
            PlayerPrefs.DeleteKey("user._gem");
            PlayerPrefs.DeleteKey("user.MCODCDDDOOP");
        }
        else
        {
            string curText = PlayerPrefs.GetString(OS_User.Mange.allData, string.Empty);
            if (!string.IsNullOrEmpty(curText))
            {
                // Pairs are split on ',' and then '#', so "_usestageID#3,stageID#0+2" gives
                // {_usestageID: "3", stageID: "0+2"}. A piece without '#' or a repeated key makes
                // this throw.
                string[] tempKvAry = curText.Split(',');
                for (int i = 0; i < tempKvAry.Length; i++)
                {
                    if (!string.IsNullOrEmpty(tempKvAry[i]))
                    {
                        string[] tempKv = tempKvAry[i].Split('#');
                        dicText.Add(tempKv[0], tempKv[1]);
                    }
                }
            }
        }
        // Moved values exist only in this dictionary until a later Save writes them.
        if (callBack != null)
        {
            callBack(dicText);
        }
    }

    /// <summary>
    /// Turns a stored property name into the key the OS_User properties read, such as "STAGEID"
    /// into "stageID"; unlisted names pass through unchanged.
    /// </summary>
    private string getfiedlName(string tempName)
    {
        switch (tempName)
        {
            case "FINISHDIC":
                tempName = "finishDic";
                break;
            case "MCODCDDDOOP":
                tempName = "_gem";
                break;
            case "OBBGEJDOLBP":
                tempName = "StageMaxScore";
                break;
            case "BAOLKJNHPEM":
                tempName = "EndlessScore";
                break;
            case "ENMMODDGNLL":
                tempName = "_arenaLevel";
                break;
            case "PGECHHLCICE":
                tempName = "skins";
                break;
            case "JNHFMMCDBMK":
                tempName = "firstLogin";
                break;
            case "JLDENGJI":
                tempName = "Lvlaward";
                break;
            case "JLDENGJIJY":
				tempName = "LvlawardExp";
                break;
			case "ACIRCLESKINS":
                tempName = "aCircleskins";
                break;
            case "CLEARSCORE":
                tempName = "clearScore";
                break;
			case "STAGEID":
                tempName = "stageID";
                break;
			case "OLDSKINS":
                tempName = "oldSkins";
                break;

        }
        return tempName;
    }
    public void Save(Dictionary<string, string> dic)
    {
        StringBuilder curText = new StringBuilder();
        foreach (KeyValuePair<string, string> curKv in dic)
        {
            // Keys and values must not contain ',' or '#', since GetValue splits on them. Each
            // pair gets a leading comma and the first is removed, so {a: "1", b: "2"} becomes
            // "a#1,b#2". An empty dictionary writes nothing and leaves the stored string as it
            // was.
            curText.Append(string.Format(",{0:s}#{1:s}", curKv.Key, curKv.Value));
        }
        if (string.IsNullOrEmpty(curText.ToString())) {
            return;
        }
        curText.Remove(0, 1);
        PlayerPrefs.SetString(OS_User.Mange.allData, curText.ToString());
    }

    public void Saves(Dictionary<int,string> dic)
    {
        StringBuilder curText = new StringBuilder();
        foreach (KeyValuePair<int, string> curKv in dic)
        {
            curText.Append(string.Format(",{0:d}#{1:s}", curKv.Key, curKv.Value));
        }
        if (string.IsNullOrEmpty(curText.ToString()))
        {
            return;
        }
        curText.Remove(0, 1);
        // Writes to the same allData key as Save, so it replaces the stored user dictionary with
        // this integer-keyed one.
        PlayerPrefs.SetString(OS_User.Mange.allData, curText.ToString());
    }

    IEnumerator Request_WWW(string getUrl, WWWForm wwForm,Action<string> callBack=null)
    {
        WWW www = new WWW(getUrl, wwForm);
        yield return www;
        // The callback gets the response text only when the request has no error; on an error
        // nothing is called.
        if (string.IsNullOrEmpty(www.error))
        {
            if (callBack != null)
            {
                callBack(www.text);
            }
        }
    }
}
