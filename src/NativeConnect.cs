/*
 * Acts as an in-process SDK bridge built on a lazily created, scene-persistent singleton that
 * keeps one string callback per event key. The login, exit, account-change, interstitial and video
 * calls register their callback and then raise the matching event at once through InvokeEvent.
 * Those callbacks therefore run synchronously, before the calling method returns. Each gets an
 * empty argument except the video callback, which receives "False". Every status property returns
 * false, and the toast, vibration, banner, role-report and payment methods do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeConnect : MonoBehaviour {
    /// <summary>
    /// 自身实例
    /// </summary>
    static NativeConnect _connect;

    private const string AndroidConnectClassName = "com.AlsaVex.SDK.UnityConnect";
    private const string AndroidAdsClassName = "com.AlsaVex.SDK.AdsManager";
    private const string AndroidConfigClassName = "com.AlsaVex.CuttingMaster.BuildConfig";

    /// <summary>
    /// Holds one handler per event key; registering again under a key replaces the earlier handler.
    /// </summary>
    Dictionary<string, Action<string>> eventCallBackDic = new Dictionary<string, Action<string>>();
    private NativeConnect() { }
    public static NativeConnect Connect
    {
        get
        {
            // The first access builds a GameObject holding the component and keeps it across scene
            // loads, so later calls share the same registered handlers.
            if (_connect == null)
            {
                GameObject obj = new GameObject();
                obj.name = "NativeConnect";
                _connect = obj.AddComponent<NativeConnect>();
                DontDestroyOnLoad(obj);
            }
            return _connect;
        }
    }
    #region SDK Invoke Function

    /// <summary>
    /// 添加SDK回调
    /// </summary>
    /// <param name="key">回调类型</param>
    /// <param name="callBack">回调方法</param>
    public void addListener(string key, Action<string> callBack)
    {
        if (eventCallBackDic.ContainsKey(key))
        {
            eventCallBackDic[key] = callBack;
        }
        else
        {
            eventCallBackDic.Add(key, callBack);
        }
    }

    /// <summary>
    /// 模拟SDK回调参数
    /// </summary>
    /// <param name="info"></param>
    public void InvokeEvent(string info)
    {
        // The text before the first '|' is the key and the next piece is the argument.
        // "Video|False" gives key "Video" and argument "False", and "Login" gives an empty
        // argument. Keys with no handler are ignored, and info must not be null.
        string eventKey = info.Split('|')[0];
        if (eventCallBackDic.ContainsKey(eventKey))
        {
            eventCallBackDic[eventKey].Invoke(info.Split('|').Length >= 2 ? info.Split('|')[1] : string.Empty);
        }
    }
    #endregion

    /// <summary>
    /// 用户归因统计开
    /// </summary>
    public bool UserAdjust
    {
        get { return false; }
    }
    /// <summary>
    /// 渠道服切换账户开
    /// </summary>
    public bool SDKChangeAccount
    {
        get
        {
            return false;
        }
    }

    //显示短文本信息
    public void showToast(string str)
    {
    }

    //调用震动
    public void vibrate(string str)
    {
    }

    //关闭震动
    public void closeVibrate()
    {
    }

    #region SDK Extend

    /// <summary>
    /// 登陆
    /// </summary>
    /// <param name="info">游戏传递json格式字符串</param>
    /// <param name="callbackLogin">登陆回调（发布渠道SDK登陆成功回调）</param>
    /// <param name="callbackChangeAccount">账户切换回调</param>
    public void callLogin(string info, Action<string> callbackLogin, Action<string> callbackChangeAccount)
    {
        
        //回调监听
        if (callbackLogin != null)
        {
            this.addListener("Login", callbackLogin);
        }
        if (callbackChangeAccount != null)
        {
            this.addListener("ChangeAccount", callbackChangeAccount);
        }
        // No argument follows the key, so the login handler is called with an empty string.
        this.InvokeEvent("Login");
    }

    /// <summary>
    /// 退出
    /// </summary>
    /// <param name="info">游戏数据</param>
    /// <param name="callBackExit">返回退出接收类型：1确定退出，2取消</param>
    public void callExit(string info, Action<string> callBackExit)
    {
        if (callBackExit != null)
        {
            addListener("Exit", callBackExit);
        }
        // The exit handler is called here with an empty string.
        this.InvokeEvent("Exit");
    }

    //切换账户
    public void callChangeAccount(string info)
    {
        // Raises whatever handler callLogin registered as callbackChangeAccount, if any.
        this.InvokeEvent("ChangeAccount");
    }

    /// <summary>
    /// 请求角色数据
    /// </summary>
    /// <param name="info">游戏数据</param>
    public void callReportRoleInfo(string info)
    {
    }

    //发送支付信息
    public void callPay(string payinfo)
    {
    }

    //GoogleAnalytics event tracking
    //Category-事件类别（必选，最大长度150bytes）,Action-事件操作（必选，最大长度150bytes）,Label-事件标签（可选，最大长度150bytes）
    public void postEvent(string category, string action, string label)
    {
        // Category and action must be non-empty or the event is dropped with an error log; the
        // label may be left out.
        if (String.IsNullOrEmpty(category) || String.IsNullOrEmpty(action))
        {
            Debug.LogError("PostEvent parameter have null");
            return;
        }
        // Only category and action appear in the log; the label is not used.
        Debug.Log("New GA Event:" + category + "-" + action);
    }

    #endregion

    #region 广告

    //显示banner
    public void showBanner() {
    }

    //隐藏banner
    public void hideBanner() {
    }

    public bool Insteradstate
    {
        get
        {
            return false;
        }
    }
    //显示插屏
    public void showBlock(Action<string> callBackBlock)
    {
        if (callBackBlock != null)
        {
            addListener("Block", callBackBlock);
        }
        InvokeEvent("Block");
    }

    public bool VideoState
    {
        get
        {
            return false;
        }
    }
    //显示视频广告
    public void showVideo(Action<string> callBackVideo)
    {
        if (callBackVideo != null)
        {
            addListener("Video", callBackVideo);
        }
        // The video handler receives the string "False".
        InvokeEvent("Video|False");
    }


    #endregion
}
