/*
 * Runs the scripted guide. On TipsPassAnim it fetches the NotifyData row for the current country,
 * copies its three step strings and parses the step numbered by howCut. Each step string has three
 * ';' fields: a simulated cut line with a delay, obstacle placements, and forces for named
 * buildings, where "0" skips a field. The line is shown after its delay through BattleUIManage
 * statics and showTipsLine. When isTrueClick is set and the mouse is released, Update performs the
 * cut, re-enables physics and parses the next step. goodCut caps the drawn steps, and initTip
 * resets all of this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 指引管理器
/// </summary>
public class TipsManage : BaseManage<TipsManage>
{

    
    /// <summary>切割第几步播放动画 </summary>
    public int goodCut = 0;
    /// <summary> 播放第几步了</summary>
    public int howCut = 1;
    /// <summary>多久后开始切割</summary>
    private float waitCutTime = 0;
    /// <summary>用来区分是否是玩家真实切割 </summary>
    public bool isTrueClick = false;
    /// <summary> 用来区分播放指引动画</summary>
    public bool playTipsEffect = false;
    /// <summary>是否使用指引动画 </summary>
    public bool isUesTpisAnim = true;
    /// <summary> 是否 设置预设障碍物位置</summary>
    public bool isSetCutPos = false;
    /// <summary> 备注 </summary>
    public string remark = string.Empty;// 提示
    public string Column4 = string.Empty;// 提示
    public string Column5 = string.Empty;// 提示

    /// <summary>模拟画线开始位置 </summary>
    private Vector3 startPos = new Vector3(0, 0, 0);
    /// <summary>模拟画线结束位置</summary>
    private Vector3 endPos = new Vector3(0, 0, 0);
    /// <summary> 障碍物 位置数组</summary>
    public CutObjData[] cutObjData;

  

    #region 切割数据配置



    /// <summary>
    /// Created once per instance when fields initialize. Awake widens it to every layer type before
    /// any slicing.
    /// </summary>
    public Slice2DLayer sliceLayer = Slice2DLayer.Create();


    public enum SliceType
    {
        Linear,
        Complex,
        Point,
        Polygon,
        Explode,
        Create
    }

    #endregion

    private void Awake()
    {
        // Each later TipsPassAnim event restarts parsing from the current howCut.
        EventManage.Manage.AddEventListener(EventKey.TipsPassAnim, listenerTipsAnim);

        //初始化2d切割组
        sliceLayer.SetLayerType(Slice2DLayer.Type.All);
    }
    public void initTip(bool isPlayAnim)
    {
        this.isUesTpisAnim = isPlayAnim;
        playTipsEffect = isPlayAnim;
        goodCut = 0;
        // howCut returns to 1, so the next guide starts from remark.
        howCut = 1;
        isSetCutPos = false;
        // Clearing cutObjData together with isSetCutPos keeps old placements from being replayed.
        cutObjData = null;
        waitCutTime = 0;
    }

    /// <summary>
    ///监听指引动画 
    /// </summary>
    /// <param name="obj"></param>
    void listenerTipsAnim(object obj)
    {
        startPos = Vector3.zero;
        endPos = Vector3.zero;
        isUesTpisAnim = true;
        NotifyData notifyData = null;
        // When countryWhere equals 1 the row is looked up by _useUSAID, otherwise by _useChinaID.
        // A missing row makes the reads below throw.
        if (ArenaManage.Manage.countryWhere == 1)
        {
            notifyData = DataManage.Manage.getTable<NotifyData>().getData(OS_User.Mange._useUSAID);
        }
        else
        {
            notifyData = DataManage.Manage.getTable<NotifyData>().getData(OS_User.Mange._useChinaID);
        }
        // content becomes the last step that draws a line. With content 2, steps 1 and 2 draw and
        // step 3 does not.
        goodCut = notifyData.content;
        remark = notifyData.remark;
        Column4 = notifyData.Column4;
        Column5 = notifyData.Column5;
        analysisData();
    }

    /// <summary>
    /// 解析数据(障碍物以#分割,里面数据以*分割|画线以#分割,里面数据以*分割,技能以|分割,里面数据以*分割)
    /// </summary>
    void analysisData()
    {
        // Cancels a pending line from the previous step so it cannot appear after the new one.
        stopOtherLine();
        // The step string needs at least three ';' fields, or strAry[1] or strAry[2] throws. For
        // example, "0;0;0" does nothing.
        var strAry = backData(howCut).Split(';');
        var defaultData = strAry[0];

        // Obstacles are separated by '#' and each needs five ',' fields. They are applied only
        // after the delay in startDrwaingTipsLine.
        if (strAry[1] != "0")
        {
            string[] cutObjData = strAry[1].Split('#');
            this.cutObjData = new CutObjData[cutObjData.Length];
            for (var i = 0; i < this.cutObjData.Length; i++)
            {
                this.cutObjData[i] = new CutObjData(cutObjData[i].Split(','));
            }
            // Nothing here clears these placements, so a later step with "0" replays the previous
            // step's placements.
            isSetCutPos = true;
        }


        if (strAry[2] != "0")
        {


            string[] powerDataAry = strAry[2].Split('#');
            tipsPowerData[] tpisPowerData = new tipsPowerData[powerDataAry.Length];
            for (var i = 0; i < tpisPowerData.Length; i++)
            {
                tpisPowerData[i] = new tipsPowerData(powerDataAry[i].Split(','));
                // Forces apply immediately, not after the delay, and every child with a matching
                // name receives one.
                for (int j = ArenaManage.Manage.CanCut.childCount - 1; j >= 0; j--)
                {
                    if (tpisPowerData[i].tipsPowerName == ArenaManage.Manage.CanCut.GetChild(j).name)
                    {
                        ArenaManage.Manage.CanCut.GetChild(j).GetComponent<Building>().givePower(tpisPowerData[i].tipsPower);

                    }
                }
            }
        }




        if (defaultData != "0")
        {
            // howCut advances only when a line is scheduled. Once it exceeds goodCut, further
            // steps still apply obstacles and forces but draw no line.
            if (howCut <= goodCut)
            {
                setDefaultData(defaultData.Split(','));
                howCut++;
            }

        }
    }
    public void stopOtherLine()
    {
        // This stops every coroutine on this component, including startDrwaingTipsLine.
        StopAllCoroutines();

    }
    string backData(int howCut)
    {
        string str = string.Empty;

        // Steps 1, 2 and 3 read remark, Column4 and Column5. Any higher step reuses Column5.
        switch (howCut)
        {
            case 1:
                str = remark;
                break;
            case 2:
                str = Column4;
                break;
            case 3:
                str = Column5;
                break;
            default:
                str = Column5;
                break;
        }

        return str;

    }

    /// <summary>
    /// 解析 模拟切割
    /// </summary>
    /// <returns></returns>
    private void setDefaultData(string[] _defaultData)
    {
        // The fields are startX, startY, endX, endY and then the delay in seconds, read with a dot
        // decimal whatever the device's culture.
        startPos.x = float.Parse(_defaultData[0], CultureInfo.InvariantCulture);
        startPos.y = float.Parse(_defaultData[1], CultureInfo.InvariantCulture);
        endPos.x = float.Parse(_defaultData[2], CultureInfo.InvariantCulture);
        endPos.y = float.Parse(_defaultData[3], CultureInfo.InvariantCulture);
        waitCutTime = float.Parse(_defaultData[4], CultureInfo.InvariantCulture);

        // The coroutine is started by name so that StopAllCoroutines in stopOtherLine can cancel
        // it.
        StartCoroutine("startDrwaingTipsLine");
    }
    /// <summary>
    /// 开始画线(进入战斗界面)
    /// </summary>
    /// <returns></returns>
    IEnumerator startDrwaingTipsLine()
    {

        // The delay is raised to at least 0.5 seconds, so 0.2 becomes 0.5.
        if (waitCutTime < 0.5f)
        {
            waitCutTime = 0.5f;
        }
        yield return new WaitForSeconds(waitCutTime);
        if (isSetCutPos)
        {
            for (int i = 0; i < this.cutObjData.Length; i++)
            {
                CutObjData cd = cutObjData[i];
                for (int j = ArenaManage.Manage.CanCut.childCount - 1; j >= 0; j--)
                {
                    if (cd.cutObjname == ArenaManage.Manage.CanCut.GetChild(j).name)
                    {
                        // ClearPhysical fires once for each matching obstacle, before that
                        // obstacle is moved.
                        EventManage.Manage.InvokeEvent(EventKey.ClearPhysical, null);
                        ArenaManage.Manage.CanCut.GetChild(j).localPosition = cd.cutObjPos;
                        // Any previous x and y rotation is replaced, keeping only the configured z
                        // angle in degrees.
                        ArenaManage.Manage.CanCut.GetChild(j).localEulerAngles = new Vector3(0.0f, 0.0f, cd.cutObjrotationZ);
                    }
                }
            }
        }

        // The endpoints go out through BattleUIManage statics, with z forced to 0, before
        // showTipsLine fires.
        BattleUIManage.tipsLineStart = new Vector3(startPos.x, startPos.y, 0);
        BattleUIManage.tipsLineEnd = new Vector3(endPos.x, endPos.y, 0);
        EventManage.Manage.InvokeEvent(EventKey.showTipsLine, null);

    }

    /// <summary>
    /// 指引切割
    /// </summary>
    void cuttingTipsLine()
    {
        // Each line end goes from world to screen and back to world through Camera.main to produce
        // the Vector2f values the slicer takes.
        Vector3 x1 = Camera.main.WorldToScreenPoint(new Vector3(startPos.x, startPos.y, 0));
        Vector3 y2 = Camera.main.WorldToScreenPoint(new Vector3(endPos.x, endPos.y, 0));
        Vector2f x = GetMousePosition(x1);
        Vector2f y = GetMousePosition(y2);
        // linearPair is static, so every instance shares and overwrites the same pair on each cut.
        linearPair.A.Set(x);
        linearPair.B.Set(y);
        LinearSlice(linearPair);
        Slicer2DController.linearEvents.Add(linearPair);
        //切割结束物理启动
        ArenaManage.Manage.openPhysical();
        // The next step is parsed right after the cut, so each real cut advances the guide.
        analysisData();

    }
    static Pair2f linearPair = Pair2f.Zero();
    /// <summary>
    /// Slices the specified pair.
    /// </summary>
    void LinearSlice(Pair2f slice)
    {

        Slicer2D.LinearSliceAll(slice, sliceLayer);

    }

    public Vector2f GetMousePosition(Vector3 mousePosition)
    {
        Vector3 mp = Camera.main.ScreenToWorldPoint(mousePosition);

        return new Vector2f(mp);
    }




    private void Update()
    {
        if (isTrueClick && Input.GetMouseButtonUp(0))
        {
            // The flag is cleared before cutting, so one release triggers one cut.
            isTrueClick = false;
            cuttingTipsLine();
        }
        //指引动画首次点击
        if (OS_User.Mange._usestageID == 19 && howCut > 1)
        {
            // While the condition holds, this call repeats every frame.
            ArenaManage.Manage.openPhysical();
        }
    }
}
/// <summary> 障碍物切割 数据</summary>
public class CutObjData
{
    /// <summary>障碍物名字 </summary>
    public string cutObjname = string.Empty;
    /// <summary>障碍物位置 </summary>
    public Vector3 cutObjPos = new Vector3(0, 0, 0);
    /// <summary> 角度 </summary>
    public float cutObjrotationZ = 0;

    /// <summary>
    /// Needs five fields, with the numbers read with a dot whatever the device's culture.
    /// </summary>
    public CutObjData(string[] data)
    {
        cutObjname = data[0];
        // These three numbers become the obstacle's local position as x, y, z.
        cutObjPos = new Vector3(float.Parse(data[1], CultureInfo.InvariantCulture), float.Parse(data[2], CultureInfo.InvariantCulture), float.Parse(data[3], CultureInfo.InvariantCulture));
        cutObjrotationZ = float.Parse(data[4], CultureInfo.InvariantCulture);
    }
}


/// <summary>
/// Holds one force entry parsed from "name,value", where the value is read with invariant culture.
/// Every building named name gets givePower with that value.
/// </summary>
public class tipsPowerData
{
    /// <summary>力量数值 </summary>
    public float tipsPower = 0;
    /// <summary>力量障碍物名字 </summary>
    public string tipsPowerName = string.Empty;

    public tipsPowerData(string[] data)
    {
        tipsPowerName = data[0];
        tipsPower = float.Parse(data[1], CultureInfo.InvariantCulture);
    }
}
