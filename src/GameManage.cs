/*
 * Drives the game's top-level flow: startup, login, switching between hall and arena, score and
 * line counters, language and saving. Start registers handlers on EventManage, loads the
 * persistent tables and asks NativeConnect to log in. Either login callback leads to
 * onLoginSuccess, which initializes the user and the backgrounds and then switches to the hall.
 * Events such as GameEnterArena and ReturnToTheHall drive later transitions. Setting
 * CurrentGameState to InHall tears down the arena and shows the hall. The score and line setters
 * rebroadcast every change through EventManage.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameManage : SingleClass<GameManage>
{

    /// <summary> 游戏状态 </summary>
    public enum GameState
    {
        InHall = 1,
        InGame = 2,
        Stop = 3,
        GameOver = 4

    }

    [Tooltip("大厅界面管理器")]
    [SerializeField]
    HallManage hallManage;

    [Tooltip("战斗界面管理器")]
    [SerializeField]
    BattleUIManage battleUIManage;




    #region 语言设置
    /// <summary>
    /// The SetLanguage component on the same GameObject is fetched lazily and cached.
    /// </summary>
    I2.Loc.SetLanguage _languageManage = null;
    I2.Loc.SetLanguage languageManage
    {
        get
        {
            if (_languageManage == null)
            {
                _languageManage = this.transform.GetComponent<I2.Loc.SetLanguage>();
            }
            return _languageManage;
        }
    }

    #endregion

    #region 状态



    private GameState _currentGameState;
    /// <summary>
    /// 状态
    /// </summary>
    public GameState CurrentGameState
    {
        get { return _currentGameState; }
        // Only InHall has side effects.
        set
        {
            // The value is stored before the switch, so code reached from these calls already sees
            // the new state.
            _currentGameState = value;
            switch (value)
            {
                case GameState.InHall:
                    // Every assignment of InHall reruns these steps in order: remove the arena
                    // buildings, reset the tips without animation, initialize the hall, then hide
                    // the battle UI.
                    ArenaManage.Manage.deleteBuilding();
                    TipsManage.Manage.initTip(false);
                    hallManage.init();
                    battleUIManage.hide();
                    break;

                case GameState.InGame:


                    break;
                case GameState.Stop:
                    break;

                case GameState.GameOver:
                    break;
            }
        }
    }
    #endregion

    #region 局内游戏信息
    private float _playScore = 0;

    /// <summary> 游戏里面的分数 </summary>
    public float PlayScore
    {
        get { return _playScore; }
        set
        {
            _playScore = value;
            // Every assignment fires PlayScoreChange with the boxed float, even when the value has
            // not changed.
            EventManage.Manage.InvokeEvent(EventKey.PlayScoreChange, PlayScore);
        }
    }


    private int _playLine = 0;

    /// <summary>已经通过的行数 </summary>
    public int playLine
    {
        get { return _playLine; }
        set
        {
            _playLine = value;
            // As with the score, every assignment broadcasts PlayLineChange with the boxed int.
            EventManage.Manage.InvokeEvent(EventKey.PlayLineChange, playLine);
        }
    }

    #endregion

    #region 游戏流程


    private void Start()
    {
        #region 绑定游戏流程
        //进入游戏关卡
        EventManage.Manage.AddEventListener(EventKey.GameEnterArena, ArenaInit);


        EventManage.Manage.AddEventListener(EventKey.upDateScore, upDateScore);
        EventManage.Manage.AddEventListener(EventKey.upDateLine, upDateLine);
        //返回大厅
        EventManage.Manage.AddEventListener(EventKey.ReturnToTheHall, returnHall);
        //删除游戏场景
        EventManage.Manage.AddEventListener(EventKey.deleteBuilding, deleteSurBuilding);
        #endregion

        // The persistent tables are loaded before the login request is made.
        DataManage.Manage.initForeverTable();

        // Both callbacks end in onLoginSuccess, so the game reaches the hall whichever one fires.
        // The string they receive is not used.
        NativeConnect.Connect.callLogin("", (info) =>
            {

                this.onLoginSuccess(info);
            }, (info) =>
            {

                this.onChange(info);
            }
        );
        // Runs right after the login request is issued, not after either callback.
        SetLanguageStart();

    }


    private void onChange(string info)
    {
        this.onLoginSuccess("");
    }
    /// <summary>
    /// 登录成功回调
    /// </summary>
    private void onLoginSuccess(string info)
    {


        // The work inside runs when OS_User's init calls back. Backgrounds are built before the
        // switch to InHall, and music starts only when the saved play state is above 0.
        OS_User.Mange.init(() =>
        {


            GameBgManage.Manage.initBgSprite();
            CurrentGameState = GameState.InHall;
            if (SoundManager.Manage.SavePlayBgState > 0)
            {
                SoundManager.Manage.playBGMById(OS_User.Mange.useBgMusic);
            }
        });
    }




    /// <summary>
    /// 进入游戏场景
    /// </summary>
    /// <param name="obj"></param>
    private void ArenaInit(object obj)
    {

        // The hall closes first, then the level is created, then tips start or reset.
        hallManage.closeHall();
        if (OS_User.Mange.UserFirstGame == 0)
        {
            // On a first game obj is forced to a non-null value, so the guide animation plays.
            // Only its being non-null matters below.
            obj = "1";
        }
        ArenaManage.Manage.isFirstcreate = true;
        // CreateCheckPoint fires before the tips are set up, whatever obj is.
        EventManage.Manage.InvokeEvent(EventKey.CreateCheckPoint, null);//开启敌人生成
        if (obj != null)
        {
            TipsManage.Manage.initTip(true);
            // The coroutine is started by name on this component. TipsManage.stopOtherLine stops
            // only TipsManage's own coroutines, not this one.
            StartCoroutine("playTipsAnim");
        }
        else
        {
            TipsManage.Manage.initTip(false);
        }
    }

    /// <summary>
    /// 播放指引动画
    /// </summary>
    /// <returns></returns>
    IEnumerator playTipsAnim()
    {
        TipsManage.Manage.stopOtherLine();
        // After half a second, ClearPhysical and then TipsPassAnim fire. TipsManage listens for
        // TipsPassAnim and parses the first guide step.
        yield return new WaitForSeconds(0.5f);
        EventManage.Manage.InvokeEvent(EventKey.ClearPhysical, null);
        EventManage.Manage.InvokeEvent(EventKey.TipsPassAnim, null);
    }
    /// <summary>
    /// 删除大厅场景
    /// </summary>
    /// <param name="obj"></param>
    private void deleteSurBuilding(object obj)
    {
        PlayScore = 0;
        playLine = 0;
        // Children at index 0–2 are kept. Destroy is deferred to the end of the frame, so
        // childCount does not shrink during the loop. With 5 children, indices 3 and 4 are
        // destroyed.
        if (transform.childCount > 3)
        {
            for (int i = 3; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }


    /// <summary>
    /// 增加分数
    /// </summary>
    /// <param name="obj"></param>
    private void upDateScore(object obj)
    {

        // obj must be a boxed float, or the unbox throws InvalidCastException. Zero or negative
        // amounts are ignored.
        float addScore = (float)obj;

        if (addScore > 0)
        {
            PlayScore += addScore;
        }
    }
    /// <summary>
    /// 增加行数
    /// </summary>
    /// <param name="obj"></param>
    private void upDateLine(object obj)
    {
        int addLine = (int)obj;
        // The received value replaces the line count rather than being added to it.
        playLine = addLine;

    }
    /// <summary>
    /// 返回大厅
    /// </summary>
    /// <param name="obj"></param>
    private void returnHall(object obj)
    {

        // obj must be a boxed int, and it is read before deleteSurBuilding resets the score.
        int score = (int)obj;
        WindowManage.Manage.clearPreviousLayer();
        CurrentGameState = GameState.InHall;
        // The InHall switch already deletes the arena buildings. This call then zeroes the score
        // and line and destroys the extra children.
        deleteSurBuilding(null);
        if (score > 0)
        {


            // The checkpoint window opens only when the returned score is positive.
            WindowManage.Manage.createWindow<CheckpointUI>(WindowID.CheckpointUI, (checkpointUI) =>
            {
                checkpointUI.show();
            });
        }


    }

    #endregion

    #region 内存回收

    /// <summary>
    /// Saves whenever the app loses focus. Any exception is only logged, so it does not escape the
    /// Unity callback.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            try
            {
                OS_User.Mange.saveData();
            }
            catch (Exception e)
            {
                Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!" + e.Message);
            }
        }
    }
    void OnDestroy()
    {
        // Unlike the focus handler, this save is not wrapped, so an exception here propagates.
        OS_User.Mange.saveData();
        Debug.Log("游戏强制终止");
    }

    #endregion

    /// <summary>
    /// Applies the language at once and also stores it on the user record.
    /// </summary>
    public void setLanguage(string _Language)
    {
        languageManage._Language = _Language;
        languageManage.ApplyLanguage();
        OS_User.Mange.UserLanguage = _Language;
    }
    public void SetLanguageStart()
    {
        // The PlayerPrefs flag limits auto-detection to the first launch. The flag is written
        // before detection, so later launches keep whatever language was set.
        if (PlayerPrefs.HasKey("SetLanguage"))
            return;
        PlayerPrefs.SetString("SetLanguage", "true");
        switch (Application.systemLanguage)
        {
            // Chinese and ChineseSimplified both map to CN, ChineseTraditional to TW, and any
            // unlisted system language falls through to EN.
            case SystemLanguage.Chinese:
                Debug.Log("当前语言CN");
                setLanguage("CN");
                break;
            case SystemLanguage.English:
                Debug.Log("当前语言EN");
                setLanguage("EN");
                break;
            case SystemLanguage.French:
                Debug.Log("当前语言FR");
                setLanguage("FR");
                break;

            case SystemLanguage.German:
                Debug.Log("当前语言DE");
                setLanguage("DE");
                break;
            case SystemLanguage.Japanese:
                Debug.Log("当前语言JP");
                setLanguage("JP");
                break;
            case SystemLanguage.Korean:
                Debug.Log("当前语言KO");
                setLanguage("KO");
                break;
            case SystemLanguage.Russian:
                Debug.Log("当前语言RU");
                setLanguage("RU");
                break;
            case SystemLanguage.ChineseSimplified:
                Debug.Log("当前语言CN");
                setLanguage("CN");
                break;
            case SystemLanguage.ChineseTraditional:
                Debug.Log("当前语言TW");
                setLanguage("TW");
                break;
            case SystemLanguage.Swedish:
                Debug.Log("当前语言SV");
                setLanguage("SV");
                break;
            case SystemLanguage.Portuguese:
                Debug.Log("当前语言PT");
                setLanguage("PT");
                break;
            case SystemLanguage.Spanish:
                Debug.Log("当前语言ES");
                setLanguage("ES");
                break;
            case SystemLanguage.Thai:
                Debug.Log("当前语言TH");
                setLanguage("TH");
                break;
            default:
                Debug.Log("当前默认语言EN");
                setLanguage("EN");
                break;
        }
    }
}
