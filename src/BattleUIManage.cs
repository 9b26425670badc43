/*
 * Runs the in-level HUD of a cutting puzzle: Awake caches UI objects and subscribes to EventManage
 * events, and ArenaInit loads the level's pass percentage, cut count and star rules. Score and
 * cut-count events refresh the labels and decide when to grade. Grading happens at once when full
 * clearance or the top star rule is met. Otherwise isCheckGood is set, and FixedUpdate grades once
 * haveMoveDic covers the pieces under CanCut. Grading shows the success or fail panel and keeps
 * each level's best star count through OS_User. Menu buttons flash an overlay with DOTween before
 * acting.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗页面UI管理类
/// </summary>
public class BattleUIManage : MonoBehaviour
{


    private Transform top;
    private Transform bottom;
    private Transform btns;
    private Text Percentage;
    private Text level;
    private Text lineNum;
    /// <summary>
    /// Ratio of the latest reported value to totalWeight; multiplied by 100 and rounded to get the
    /// shown percentage.
    /// </summary>
    private float score;
    private Button goon;
    /// <summary>
    /// Required pass percentage from the level's clearance column; checkISgoon grades only when
    /// endScore reaches it.
    /// </summary>
    private int targetNum;
    private GameObject Tips;
    private GameObject success;
    private GameObject fail;
    /// <summary>
    /// Rounded percentage used for grading; any result of 99 or more is treated as 100 here, though
    /// the label still shows the unbumped value.
    /// </summary>
    private float endScore;

    private Button menuOn;
    private Button menuOff;
    private Animation menuAnim;
    private Button setBtn;
    private Button backBtn;
    private Button checkPointBtn;

    /// <summary>
    /// Star rules from starClass split on ':', each entry parsed as "maxCutsUsed,minScore"; the
    /// entry at index i is worth i + 1 stars.
    /// </summary>
    private string[] starStateArray;

    /// <summary>
    /// Divisor for every score event; set outside this class and zeroed by resetData, so a real
    /// total must be assigned before scoring starts.
    /// </summary>
    public static float totalWeight = 0;
    /// <summary>
    /// Remaining cuts, seeded from CuttingTimes in ArenaInit and read here as a shared counter;
    /// zero or less during a fight schedules final grading.
    /// </summary>
    public static int cutNum = 0;

    /// <summary>
    /// 上圆点对象，移动时使用
    /// </summary>
    public static RectTransform sopt_1 = null;
    /// <summary>
    ///  下圆点对象，移动时使用
    /// </summary>
    public static RectTransform sopt_2 = null;
    public static Canvas canvas = null;
    public static RectTransform MainTransform = null;
    public static bool isclick = true;
    public static bool moveSopt_2 = false;
    /// <summary>
    /// Start point of the cut effect tween in setCutEffect; showTipsLine copies tipsLineStart into
    /// it.
    /// </summary>
    public static Vector3 startCutPos = new Vector3(0, 0, 0);
    public static GameObject cutEffects = null;

    private GameObject goonObj;
    private Button lockBtn;
    private Transform starDisplay;
    private Animation jinDu;
    private Animation strokes;
    /// <summary>
    /// 记录最开始需要裁剪几次
    /// </summary>
    private int curNeedCutNum;

    /// <summary>
    /// 记录已经裁剪过的特效点 点坐标+“ ”+距离  高效点消除掉工具，有特效则特效移动到消耗点
    /// </summary>
    public static Dictionary<string, int> haveMoveDic = new Dictionary<string ,int>();

    /// <summary>
    /// 上面的裁剪线 移动线效果，点击工具后出现
    /// </summary>
    public static Vector3 tipsLineStart = new Vector3(0, 0, 0);
    /// <summary>
    /// End point of the guide line in world space; setMoveTips converts it through Camera.main into
    /// the line's local space.
    /// </summary>
    public static Vector3 tipsLineEnd = new Vector3(0, 0, 0);
    private LineRenderer tipsLine;
    /// <summary>
    /// Set when no cuts remain during a fight; FixedUpdate then grades once and clears it.
    /// </summary>
    private bool isCheckGood = false;
    private RectTransform lineFinger;
    private GameObject hallDi;
    private GameObject setingDi;
    private GameObject checkPointDi;
    private GameObject againDi;
    private GameObject nextDi;
    /// <summary>
    /// True from ArenaInit until the player leaves for the hall; while false, running out of cuts
    /// does not schedule grading.
    /// </summary>
    private bool isFight;

    private void Awake()
    {
        ///获取界面上的各种对象
        top = transform.Find("Main/Top");
        bottom = transform.Find("Main/Bottom");
        btns = transform.Find("Main/Btns");
        // The canvas and its first child are static so other scripts can reach them; setMoveTips
        // uses the canvas camera for coordinate conversion.
        canvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();
        MainTransform = canvas.transform.GetChild(0) as RectTransform;

        cutEffects = GameObject.Find("GameScene/cuteffect");

        jinDu = top.Find("JinDu").GetComponent<Animation>();
        strokes = top.Find("Strokes").GetComponent<Animation>();

        Percentage = top.Find("JinDu/Percentage").GetComponent<Text>();
        level = top.Find("lvlBg/level").GetComponent<Text>();
        lineNum = top.Find("Strokes/Text").GetComponent<Text>();

        menuOn = btns.Find("menuOn").GetComponent<Button>();
        menuOn.onClick.AddListener(BtnBack_menuOn);

        menuOff = btns.Find("menuOff").GetComponent<Button>();
        menuOff.onClick.AddListener(BtnBack_menuOff);

        menuAnim = btns.Find("menusBtn").GetComponent<Animation>();

        Button againbtn = bottom.Find("againBtn").GetComponent<Button>();
        againbtn.onClick.AddListener(BtnBack_again);
        againDi = againbtn.transform.Find("di").gameObject;
        // Each button's "di" child is a flash overlay, hidden until the button is pressed and
        // faded in before the action runs.
        againDi.SetActive(false);

        goon = bottom.Find("nextBtn").GetComponent<Button>();
        goon.onClick.AddListener(BtnBack_goon);
        nextDi = goon.transform.Find("di").gameObject;
        nextDi.SetActive(false);

        Tips = transform.Find("Main/Tips").gameObject;
        success = Tips.transform.Find("Success").gameObject;
        starDisplay = success.transform.Find("display");
        fail = Tips.transform.Find("Fail").gameObject;

        goonObj = Tips.transform.Find("Goon").gameObject;

        Button successNext = success.transform.Find("nextBtn").GetComponent<Button>();
        successNext.onClick.AddListener(BtnBack_nextBtn);

        lockBtn = Tips.transform.Find("Lock").GetComponent<Button>();
        lockBtn.onClick.AddListener(BtnBack_lockBtn);

        setBtn = btns.Find("menusBtn/setBtn").GetComponent<Button>();
        setBtn.onClick.AddListener(BtnBack_setBtn);
        setingDi = setBtn.transform.Find("di").gameObject;
        setingDi.SetActive(false);

        backBtn = btns.Find("menusBtn/backBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(BtnBack_backHall);
        hallDi = backBtn.transform.Find("di").gameObject;
        hallDi.SetActive(false);

        checkPointBtn = btns.Find("menusBtn/chenkPointBtn").GetComponent<Button>();
        checkPointBtn.onClick.AddListener(BtnBack_chenkPointBtn);

        checkPointDi = checkPointBtn.transform.Find("di").gameObject;
        checkPointDi.SetActive(false);


        //选取两点所在的物体
        sopt_1 = transform.Find("Main/spot_1") as RectTransform;
        sopt_2 = transform.Find("Main/spot_2") as RectTransform;
        lineFinger = transform.Find("Main/finger") as RectTransform;
        tipsLine = transform.Find("Main/TipsLine").GetComponent<LineRenderer>();

        // GameEnterArena re-enters ArenaInit; the retry, lock and next paths all restart a level
        // by raising this event.
        EventManage.Manage.AddEventListener(EventKey.GameEnterArena, ArenaInit);
        EventManage.Manage.AddEventListener(EventKey.PlayScoreChange, upDateScore);
        EventManage.Manage.AddEventListener(EventKey.PlayLineChange, upDateLine);
        EventManage.Manage.AddEventListener(EventKey.PlayCloseCutEffect, setCutEffect);

        EventManage.Manage.AddEventListener(EventKey.upDateScore, playScoreAnim);
        EventManage.Manage.AddEventListener(EventKey.upDateLine, playLineAnim);

        EventManage.Manage.AddEventListener(EventKey.showTipsLine, showTipsLine);

        EventManage.Manage.AddEventListener(EventKey.clearBattleData, clearBattleData);


    }
    /// <summary>
    /// 初始化关卡
    /// </summary>
    /// <param name="obj"></param>
    public void ArenaInit(object obj)
    {
        // Runs before the id lookup so the level about to be played gets a "0" record in OS_User
        // when it has none.
        saveCurPoint();

        //防止引导时直接回到主界面数据不对
        int _curId = 0;
        if (ArenaManage.Manage.countryWhere == 1)
        {
            _curId = OS_User.Mange._useUSAID;
            OS_User.Mange._usestageID = OS_User.Mange._useUSAID;
            // gotoNextCheckPoint keeps country 1 ids between 17 and 32, so subtracting 16 shows
            // them as 1 to 16; id 17 displays "1".
            level.text = (_curId - 16) + "";
        }
        else
        {
            _curId = OS_User.Mange._useChinaID;
            OS_User.Mange._usestageID = OS_User.Mange._useChinaID;
            level.text = _curId + "";
        }


        ArenaLayoutData _layoutdata = DataManage.Manage.getTable<ArenaLayoutData>().getData(_curId);

        targetNum = _layoutdata.clearance;//达标率
        Percentage.text = "0/" + targetNum + "%";

        curNeedCutNum = _layoutdata.CuttingTimes;
        cutNum = _layoutdata.CuttingTimes;//剪刀次数
        lineNum.text = _layoutdata.CuttingTimes + "";

        // Parsed once per level; checkIsOptimal and compareDegree both read this array.
        starStateArray = _layoutdata.starClass.Split(':');

        sopt_1.gameObject.SetActive(false);
        sopt_2.gameObject.SetActive(false);
        lineFinger.gameObject.SetActive(false);

        Tips.SetActive(false);
        isFight = true;
        isCheckGood = false;
        // Drops the previous level's cut records so FixedUpdate's count comparison starts from
        // zero.
        haveMoveDic.Clear();
        haveMoveDic = new Dictionary<string, int>();
        // Cancels any pending delayed grading left from the previous attempt.
        StopAllCoroutines();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 每次裁切时设置百分比
    /// </summary>
    /// <param name="obj"></param>
    private void upDateScore(object obj)
    {
        // The event payload must be a boxed float; any other type throws InvalidCastException when
        // unboxed.
        float _value = (float)obj;
        score = (_value / totalWeight);

        // Example: value 45 with totalWeight 60 gives 0.75, so temp is 75; the label shows temp
        // while only endScore gets the 99-to-100 bump.
        float temp = (Mathf.Round(score * 100));
        endScore = temp;

        if (endScore >= 99)
        {
            endScore = 100;
        }
        Percentage.text = temp + "/" + targetNum + "%";

        // Out of cuts: grading is deferred to FixedUpdate. Otherwise full clearance may pass at
        // once, and any lower score is tested against the three-star rule.
        if (cutNum <= 0 && isFight)
        {
            isCheckGood = true;
        }
        else
        {
            if (endScore == 100)
            {
                checkISgoon(endScore);
            }
            else
            {
                checkIsOptimal();
            }

        }

    }

    private void playScoreAnim(object obj)
    {
        jinDu.Play("jindu");
    }

    private void playLineAnim(object obj)
    {
        strokes.Play("line");
    }

    /// <summary>
    /// 更新剩余剪刀个数
    /// </summary>
    /// <param name="obj"></param>
    private void upDateLine(object obj)
    {
        // Only the label changes here; cutNum is read as the shared counter lowered elsewhere.
        lineNum.text = obj.ToString();

        if (cutNum <= 0 && isFight)
        {
            isCheckGood = true;
        }
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    private void resetData()
    {
        // Calling the menu-off handler also plays the button sound and closes the menu as part of
        // every reset.
        StopAllCoroutines();
        BtnBack_menuOff();
        totalWeight = 0;
        cutNum = 0;
    }

    public void hide()
    {
        resetData();
    }

    private void clearBattleData(object obj)
    {
        resetData();
    }

    /// <summary>
    /// 返回大厅按钮回调
    /// </summary>
    private void BtnBack_backHall()
    {
        hallDi.SetActive(true);
        // Fades the overlay to opaque over 0.2 s; the real action runs in the completion callback.
        Tweener fadeIn = hallDi.GetComponent<Image>().DOFade(1, 0.2f);
        fadeIn.OnComplete(closeHallDi);
    }

    private void closeHallDi()
    {
        hallDi.SetActive(false);
        // Alpha 0 returns the overlay to transparent so the next fade starts from nothing.
        hallDi.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        // Saves the level with zero stars if unrecorded, and clearing isFight stops a later
        // zero-cut update from scheduling grading.
        saveCurPoint();
        isFight = false;

        // Payload 0 for normal mode, 1 for any other arena type.
        if (ArenaManage.Manage.CurrentArenaType.Equals(ArenaManage.ArenaType.NormalMode))
        {
            EventManage.Manage.InvokeEvent(EventKey.ReturnToTheHall, 0);
        }
        else
        {
            EventManage.Manage.InvokeEvent(EventKey.ReturnToTheHall, 1);

        }

    }

    /// <summary>
    /// 再次尝试回调
    /// </summary>
    private void BtnBack_again()
    {
        // Stops delayed grading and guide lines before the flash so nothing fires during the
        // restart.
        StopAllCoroutines();
        TipsManage.Manage.stopOtherLine();
        againDi.SetActive(true);
        Tweener fadeIn = againDi.GetComponent<Image>().DOFade(1, 0.2f);
        fadeIn.OnComplete(closeagainDi);
    }

    private void closeagainDi()
    {
        againDi.SetActive(false);
        againDi.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        resetData();
        // Order matters: data is zeroed and the building removed locally and by event before
        // re-entering the arena, so ArenaInit starts from reset counters.
        ArenaManage.Manage.deleteBuilding();
        EventManage.Manage.InvokeEvent(EventKey.deleteBuilding, null);

        EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, null);
        ArenaManage.Manage.isFirstcreate = true;

    }

    ///下一关按钮回调
    private void BtnBack_goon()
    {
        nextDi.SetActive(true);
        Tweener fadeIn = nextDi.GetComponent<Image>().DOFade(1, 0.2f);
        fadeIn.OnComplete(closenextDi);
    }

    /// <summary>
    /// 锁定继续回调
    /// </summary>
    private void BtnBack_lockBtn()
    {
        resetData();
        ArenaManage.Manage.deleteBuilding();
        EventManage.Manage.InvokeEvent(EventKey.deleteBuilding, null);

        // Restarts the same level; ArenaInit ignores the "1" payload.
        EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, "1");
        ArenaManage.Manage.isFirstcreate = true;
    }

    /// <summary>
    /// 闪过回调   
    /// </summary>
    private void BtnBack_nextBtn()
    {
        gotoNextCheckPoint();
    }

    private void closenextDi()
    {
        nextDi.SetActive(false);
        nextDi.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        // Shows the continue panel with the lock button rather than loading a level; loading
        // happens through the success panel's next button.
        Tips.SetActive(true);
        success.SetActive(false);
        fail.SetActive(false);
        goonObj.SetActive(true);
        lockBtn.gameObject.SetActive(true);
    }


    /// <summary>
    /// 闪过、下一关 点击后跳转到下一关
    /// </summary>
    private void gotoNextCheckPoint()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        StopAllCoroutines();
        resetData();
        ArenaManage.Manage.deleteBuilding();
        EventManage.Manage.InvokeEvent(EventKey.deleteBuilding, null);

        // Advances within the country's range and wraps to the other: after country 1 id 32 comes
        // country 2 id 1, after country 2 id 16 comes country 1 id 17.
        if (ArenaManage.Manage.countryWhere == 1) {
            OS_User.Mange._useUSAID++;
            if (OS_User.Mange._useUSAID > 32) {
                ArenaManage.Manage.countryWhere = 2;
                OS_User.Mange._useChinaID = 1;
            }
         }
        else {
            OS_User.Mange._useChinaID++;
            if (OS_User.Mange._useChinaID > 16) {
                ArenaManage.Manage.countryWhere = 1;
                OS_User.Mange._useUSAID = 17;
            }
        }


        // Reapplies the current arena type, normal mode or point mode.
        if (ArenaManage.Manage.CurrentArenaType.Equals(ArenaManage.ArenaType.NormalMode))
        {
            ArenaManage.Manage.setArenaType(ArenaManage.ArenaType.NormalMode);
        }
        else
        {
            ArenaManage.Manage.setArenaType(ArenaManage.ArenaType.PointMode);
        }

        // Registers the new level with zero stars, if unrecorded, before ArenaInit runs for it.
        saveCurPoint();
        OS_User.Mange.UserFirstGame = 1;
        EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, null);
    }

    /// <summary>
    /// Called only with endScore 100 from upDateScore, so it passes whenever targetNum is at most
    /// 100.
    /// </summary>
    private void checkISgoon(float curScore)
    {
        if (curScore >= targetNum)
        {
            clearGame();
        }
    }

    /// <summary>
    /// 15s 结算
    /// </summary>
    /// <returns></returns>
    private IEnumerator closeGame()
    {
        // Waits 15 seconds, then grades; StopAllCoroutines in the reset and grading paths cancels
        // the wait.
        yield return new WaitForSeconds(15);
        compareDegree();
    }

    /// <summary>
    /// 闯关成功并且不等待
    /// </summary>
    private void clearGame()
    {
        compareDegree();
    }

    /// <summary>
    /// 关卡外观加载完 判断是否已经闯关成功且剩余剪刀大于等于要求的抠掉数  剩余剪刀大于等于配置中的次数 评3星结束关卡
    /// </summary>
    private void checkIsOptimal()
    {
        // Cuts used so far. Only the last rule is tested, and a match always awards 3 stars; no
        // match lets play continue.
        int _cutCutTemp = curNeedCutNum - cutNum;
        bool isNext = false;
        int _starNum = 0;

        // Example: starClass "5,60:3,80:2,95" gives last rule "2,95"; using 2 cuts with endScore
        // 96 passes with three stars.
        string[] _newstate = starStateArray[starStateArray.Length - 1].Split(',');
        if (_cutCutTemp <= int.Parse(_newstate[0]) && endScore >= float.Parse(_newstate[1]))
        {
            _starNum = 3;
            isNext = true;
        }

        if (isNext)
        {
            passChenkPoint(isNext, _starNum);
        }

    }

    private void compareDegree()
    {
        StopAllCoroutines();
        int _cutCutTemp = curNeedCutNum - cutNum;
        bool isNext = false;
        int _starNum = 0;

        // Scans from the highest index down and takes the first rule met; with the rules above, 4
        // cuts and endScore 85 fail indexes 2 and 1 but meet index 0, so 1 star. No match means
        // failure.
        for (int i = starStateArray.Length - 1; i >= 0; i--)
        {
            string[] _newstate = starStateArray[i].Split(',');
            if (_cutCutTemp <= int.Parse(_newstate[0]) && endScore >= float.Parse(_newstate[1]))
            {
                _starNum = i + 1;
                isNext = true;
                break;
            }

        }
        passChenkPoint(isNext, _starNum);

    }

    private void passChenkPoint(bool isPass, int starNum)
    {
        // Physics, guide lines and the building are cleared whether the level passed or not.
        EventManage.Manage.InvokeEvent(EventKey.ClearPhysical, null);
        TipsManage.Manage.stopOtherLine();
        ArenaManage.Manage.deleteBuilding();

        if (isPass)
        {
            SoundManager.Manage.playEffectById((int)SoundClip.SuccessMusic);
            Tips.SetActive(true);
            success.SetActive(true);
            showHowStar(starNum);
            fail.SetActive(false);
            goonObj.SetActive(false);
            lockBtn.gameObject.SetActive(false);
        }
        else
        {
            SoundManager.Manage.playEffectById((int)SoundClip.failMusic);
            Tips.SetActive(true);
            success.SetActive(false);
            fail.SetActive(true);
            goonObj.SetActive(false);
            // On failure the lock button is the way to retry, and the continue panel stays hidden.
            lockBtn.gameObject.SetActive(true);
        }
    }


    private void showHowStar(int _starNum)
    {
        // Child 1 of each slot is the earned look and child 0 the empty one; 2 stars with 3 slots
        // lights slots 0 and 1 only.
        for (int i = 0; i < starDisplay.childCount; i++)
        {
            if (i <= _starNum - 1)
            {
                starDisplay.GetChild(i).GetChild(0).gameObject.SetActive(false);
                starDisplay.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                starDisplay.GetChild(i).GetChild(0).gameObject.SetActive(true);
                starDisplay.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
        }

        // Stores the star count; saveCurPoint writes it only when it improves the record.
        saveCurPoint(_starNum);
    }

    /// <summary>
    /// 保存闯关信息  1:3=2+
    /// </summary>
    /// <param name="_starNum"></param>
    private void saveCurPoint(int _starNum = 0)
    {

        // The default 1 is always replaced by one of the two country branches.
        int _curId = 1;
        if (ArenaManage.Manage.countryWhere == 1)
        {
            _curId = OS_User.Mange._useUSAID;
        }
        else
        {
            _curId = OS_User.Mange._useChinaID;
        }

        // Existing record: replace only with a higher star count, or any positive count over "0".
        // New record: add the stars or "0". Stored "2" with 3 stars updates; stored "2" with 1
        // star does not.
        if (OS_User.Mange.UserFinishDic.ContainsKey(_curId))
        {
            if (OS_User.Mange.UserFinishDic[_curId] != "0")
            {
                if (_starNum > int.Parse(OS_User.Mange.UserFinishDic[_curId]))
                {
                    changeUserStr(_curId, _starNum);
                }
            }
            else if (_starNum > 0)
            {
                changeUserStr(_curId, _starNum);
            }
        }
        else
        {
            if (_starNum > 0)
            {
                    OS_User.Mange.addFinishNum(_curId, _starNum + "");
            }
            else
            {
                    OS_User.Mange.addFinishNum(_curId, "0");
            }
      
        }

    }




    /// <summary>
    /// 替换存储的数据
    /// </summary>
    /// <param name="_curPointId"></param>
    /// <param name="_starNum"></param>
    private void changeUserStr(int _curPointId, int _starNum)
    {
        // Rewrites the serialized progress string, whose entries are "id=stars" joined by '+'.
        string _useString = OS_User.Mange.finishDic;
        string _resultStr = string.Empty;

        // Spaces are treated as '+' so either separator splits the same way.
        _useString = _useString.Replace(' ', '+');

        string[] _arrry = _useString.Split('+');

        for (int i = 0; i < _arrry.Length; i++)
        {
            // Empty pieces are skipped, but a trailing separator survives because the last
            // nonempty piece is then not at the last index.
            if (!string.IsNullOrEmpty(_arrry[i]))
            {
                string[] _pointArrry = _arrry[i].Split('='); 

                if (int.Parse(_pointArrry[0]) == _curPointId)
                {
                    // Example: "1=3+2=0" with id 2 and 2 stars becomes "1=3+2=2".
                    _pointArrry[1] = _starNum.ToString();
                }

                // Ids are reparsed, so "02" is written back as "2".
                _arrry[i] = int.Parse(_pointArrry[0]) + "=" + _pointArrry[1];

                if (i == _arrry.Length - 1)
                {
                    _resultStr += _arrry[i];
                }
                else
                {
                    _resultStr += _arrry[i] + "+";
                }
            }
        }

        OS_User.Mange.finishDic = _resultStr;
    }

    private void BtnBack_menuOn()
    {

        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        menuOn.gameObject.SetActive(false);
        menuOff.gameObject.SetActive(true);
        menuAnim.gameObject.SetActive(true);
        // Plays the clip forward from its first frame; menuOff plays the same clip backward from
        // its last.
        menuAnim["menu"].normalizedTime = 0;
        menuAnim["menu"].speed = 1;
        menuAnim.Play("menu");
        // Settings and hall buttons are clickable only while the menu is open; the level-select
        // button is not toggled.
        setBtn.interactable = true;
        backBtn.interactable = true;
    }

    private void BtnBack_menuOff()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        menuOn.gameObject.SetActive(true);
        menuOff.gameObject.SetActive(false);
        menuAnim.Stop();
        menuAnim["menu"].normalizedTime = 1;
        menuAnim["menu"].speed = -1;
        menuAnim.Play("menu");
        setBtn.interactable = false;
        backBtn.interactable = false;
    }

    private void BtnBack_setBtn()
    {
        setingDi.SetActive(true);
        Tweener fadeIn = setingDi.GetComponent<Image>().DOFade(1, 0.2f);
        fadeIn.OnComplete(closesetingDi);
    }
    private void closesetingDi()
    {
        setingDi.SetActive(false);
        setingDi.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        // The window is shown inside the creation callback, once WindowManage hands it over.
        WindowManage.Manage.createWindow<SetingUI>(WindowID.SetingUI, (setingUI) => {
            setingUI.show();
        });

    }

    private void BtnBack_chenkPointBtn()
    {
        checkPointDi.SetActive(true);
        Tweener fadeIn = checkPointDi.GetComponent<Image>().DOFade(1, 0.2f);
        fadeIn.OnComplete(closecheckPointDi);
    }
    private void closecheckPointDi()
    {
        checkPointDi.SetActive(false);
        checkPointDi.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        WindowManage.Manage.createWindow<CheckpointUI>(WindowID.CheckpointUI, (checkpointUI) => {
            checkpointUI.show();
        });

    }
    /// <summary>
    /// 设置特效初始位置，并开始特效移动
    /// </summary>
    /// <param name="obj"></param>
    public void setCutEffect(object obj)
    {
        // Payload must be a boxed Vector3. Both ends are flattened to z 0, and the effect travels
        // from startCutPos to the end point over 0.3 s, then hides.
        Vector3 endPos = (Vector3)obj;

        cutEffects.SetActive(true);
        Vector3 _endPos = new Vector3(endPos.x, endPos.y, 0);
        cutEffects.transform.position = new Vector3(startCutPos.x, startCutPos.y, 0);
        Tweener fadeIn = cutEffects.transform.DOMove(_endPos, .3f);
        fadeIn.OnComplete(closeCutEffect);
    }

    private void closeCutEffect()
    {
        cutEffects.SetActive(false);
    }
    /// <summary>
    /// 设置引导时的裁剪线，和引导手指点
    /// </summary>
    /// <param name="obj"></param>
    private void showTipsLine(object obj)
    {
        // Copying the guide start means a later cut effect begins where the guide line begins.
        startCutPos = tipsLineStart;
        tipsLine.SetPosition(0, new Vector3(tipsLineStart.x, tipsLineStart.y, 0));
        tipsLine.SetPosition(1, new Vector3(tipsLineEnd.x, tipsLineEnd.y, 0));
        // While isTrueClick stays true, setMoveTips keeps looping; once it is false, FixedUpdate
        // hides the guide.
        TipsManage.Manage.isTrueClick = true;
        setMoveTips();
    }

    private void setMoveTips()
    {
        tipsLine.gameObject.SetActive(true);
        lineFinger.gameObject.SetActive(true);
        // World points go to screen space with the main camera, then into the guide line's local
        // rectangle using the canvas camera; the finger is placed at the start.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(tipsLineStart);
        Vector3 endScreenPos = Camera.main.WorldToScreenPoint(tipsLineEnd);
        Vector2 _pos = Vector2.zero;

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(tipsLine.transform as RectTransform, screenPos, BattleUIManage.canvas.worldCamera, out _pos))
        {
            lineFinger.anchoredPosition = _pos;
        }

        Vector2 _newposition2 = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(tipsLine.transform as RectTransform, endScreenPos, BattleUIManage.canvas.worldCamera, out _newposition2))
        {
            // While the guide is wanted, the finger slides to the end over 2 s; stopTipsFinger
            // then hides both and calls back here, repeating the motion.
            if (TipsManage.Manage.isTrueClick)
            {
                moveTipsFinger(new Vector3(_newposition2.x, _newposition2.y, 0));
            }
            else
            {
                tipsLine.gameObject.SetActive(false);
                lineFinger.gameObject.SetActive(false);
            }
        }
    }

    private void moveTipsFinger(Vector3 pos_2)
    {
        Tweener fadeIn = lineFinger.DOLocalMove(pos_2, 2);
        fadeIn.OnComplete(stopTipsFinger);
    }
    private void stopTipsFinger()
    {
        tipsLine.gameObject.SetActive(false);
        lineFinger.gameObject.SetActive(false);
        setMoveTips();
    }

    private void FixedUpdate()
    {
        // Grades once every piece under CanCut is matched by a haveMoveDic record; the flag is
        // cleared first so grading runs only once.
        if (isCheckGood && ArenaManage.Manage.CanCut.childCount <= haveMoveDic.Count)
        {
            isCheckGood = false;
            haveMoveDic.Clear();
            haveMoveDic = new Dictionary<string, int>();
            compareDegree();
        }

        // Checked every physics step, hiding the guide whenever isTrueClick is off.
        if (!TipsManage.Manage.isTrueClick)
        {
            tipsLine.gameObject.SetActive(false);
            lineFinger.gameObject.SetActive(false);
        }

    }
}
