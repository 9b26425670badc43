/*
 * Lays out a cutting level and counts its cuts through one lazily created instance. setArenaType
 * or setCheckPointID reads a layout row, sets the background and music, and fills checkPointDic
 * with one entry per piece. The CreateCheckPoint event then builds those pieces through
 * BuildingManage under NonCut or CanCut, so setCheckPointID must run first or nothing is built.
 * ClearPhysical freezes the cuttable pieces, openPhysical releases them, and each FinishCut may
 * take one from BattleUIManage.cutNum. childCanCut is shared: createACircle sets it and
 * updataCutNum uses it as a baseline.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaManage{

    public enum ArenaType {
        /** 通关模式 */
        PointMode = 1,
        /** 无限模式 */
        NormalMode = 2,
    }

    static ArenaManage _Manage = null;

    /// <summary>
    /// 静态属性
    /// </summary>
    public static ArenaManage Manage {
        get {
            // The private constructor runs here on first access, so the three event listeners
            // exist only once something has read Manage.
            if (_Manage == null) {
                _Manage = new ArenaManage();
            }
          return _Manage;
        }
    }

    public bool isFirstcreate;

    /// <summary>
    /// 1 picks the USA level ids capped at 32; any other value, the default 0 included, picks the
    /// China ids capped at 16.
    /// </summary>
    public int countryWhere;

    /** 不可切割建筑父物体 */
    private Transform _NonCut = null;
    public Transform NonCut {
        get {
            // Found once by path and cached; Unity's == reports a destroyed object as null, so
            // after the scene object is destroyed the next read searches again. If the path is
            // missing, .transform on the null result throws.
            if(_NonCut == null){
                _NonCut = GameObject.Find("GameScene/Checkpoint/NonCut").transform;
            }
            return _NonCut;
        }
    }

    /** 可切割建筑父物体 */
    private Transform _CanCut = null;
    public Transform CanCut {
        get {
            if(_CanCut == null){
                _CanCut = GameObject.Find("GameScene/Checkpoint/CanCut").transform;
            }
            return _CanCut;
        }
    }

    /** 所有物体都放在此父物体下 */
    private Transform _AllParent = null;
    public Transform AllParent {
        get {
            if(_AllParent == null){
                _AllParent = GameObject.Find("GameScene").transform;
            }
            return _AllParent;
        }
    }

    /** 关卡背景 */
    private SpriteRenderer _sceneBg = null;
    private SpriteRenderer sceneBg {
        get {
            if(_sceneBg == null){
                _sceneBg = GameObject.Find("Main Camera/Bg").GetComponent<SpriteRenderer>();
            }
            return _sceneBg;
        }
    }

    /** 声明当前模式 默认通关 */
    private ArenaType _currentArenaType = ArenaType.PointMode;
    /** 读取模式 */
    public ArenaType CurrentArenaType{
        get{
            return _currentArenaType;
        }
        private set{
            _currentArenaType = value;
            switch (value){
                case ArenaType.PointMode:
                    setUseID();
                    break;
                case ArenaType.NormalMode:
                    setUseID();
                    break;
            }
        }
    }

    private void setUseID() {
        if (countryWhere == 1) { // USA
            // The clamp is written back into OS_User before loading, e.g. a saved _useUSAID of 40
            // becomes 32 and level 32 loads.
            if (OS_User.Mange._useUSAID >= 32) {
                OS_User.Mange._useUSAID = 32;
            }
            setCheckPointID(OS_User.Mange._useUSAID);
        }else{ // China
            if (OS_User.Mange._useChinaID >= 16) {
                OS_User.Mange._useChinaID = 16;
            }
            setCheckPointID(OS_User.Mange._useChinaID);
        }
    }

    public void setArenaType(ArenaType type){
        CurrentArenaType = type;
    }

    private Dictionary<int,ParameterData> checkPointDic;
    private ArenaManage(){
        EventManage.Manage.AddEventListener(EventKey.CreateCheckPoint,createCheckPoint);
        EventManage.Manage.AddEventListener(EventKey.ClearPhysical,stopPhysical);
        EventManage.Manage.AddEventListener(EventKey.FinishCut,updataCutNum);
        checkPointDic = new Dictionary<int, ParameterData>();
    }

    /// <summary>
    /// 从数据表中导出关卡的表面数据
    /// </summary>
    /// <param name="CheckPointID">关卡ID</param>
    public void setCheckPointID(int CheckPointID){
        var Data = DataManage.Manage.getTable<ArenaLayoutData>().getData(CheckPointID);

        // 设置背景
        BattleUIManage.cutEffects.SetActive(false);
        // The table's background is 1-based, so background 3 selects bgSprite[2].
        OS_User.Mange.useBgSprite = Data.background-1;
        sceneBg.sprite = GameBgManage.Manage.bgSprite[OS_User.Mange.useBgSprite];
        // The music is swapped only when it differs from the one in use and the saved BGM state is
        // above 0; otherwise useBgMusic keeps its old value.
        if(OS_User.Mange.useBgMusic != Data.music && SoundManager.Manage.SavePlayBgState > 0){
            OS_User.Mange.useBgMusic = Data.music;
            SoundManager.Manage.playBGMById(OS_User.Mange.useBgMusic);
        }

      
        // Without this Clear, loading a second level would throw, since Dictionary.Add rejects a
        // key that already exists.
        checkPointDic.Clear();
        for (int i = 0; i < Data.parameterArray.Length; i++){
            var parameterData = DataManage.Manage.getTable<ParameterData>().getData(Data.parameterArray[i]);
            saveArenaData(i, parameterData);
        }
    }

    /// <summary>
    /// 保存关卡数据
    /// </summary>
    /// <param name="key">为了方便循环在数据表里面就从0第一个</param>
    /// <param name="data"></param>
    private void saveArenaData(int key, ParameterData data){
        checkPointDic.Add(key, data);
    }

    /// <summary>
    /// 生成一个关卡
    /// </summary>
    private void createCheckPoint(object obj){
        childCanCut = 0;
        int i = 0;
        if (checkPointDic.Count > 0){
            for (int j = 0; j < checkPointDic.Count; j++){
                var data = checkPointDic[j];
                i++;
                // Pieces are named by their 1-based position and only the last one is flagged as
                // the end, e.g. three entries give "1", "2", "3" with only "3" passed true.
                if (j == checkPointDic.Count - 1){
                    createACircle(data.TerraceDataAry, true, string.Format("{0}", i));
                }else{
                    createACircle(data.TerraceDataAry, false, string.Format("{0}", i));
                }
            }
        }
    }

    /// <summary>
    /// Number of cuttable pieces standing; createACircle counts them up from 0 per level and
    /// updataCutNum replaces it after each counted cut.
    /// </summary>
    private int childCanCut = 0;
    /// <summary>
    /// 生产一个建筑
    /// </summary>
    /// <param name="intArray"></param>
    private void createACircle(string[] intArray, bool isEnd , string name){
        var data = new BuildingData(intArray);
        if (data != null){
            // Layout type 0 makes a non-cuttable piece; a positive type makes a cuttable one,
            // which is counted and whose Rigidbody2D mass is added to BattleUIManage.totalWeight.
            var type = data.type == 0 ? BuildingType.nonCut : BuildingType.canCut;
            var building = BuildingManage.Manage.createBuilding(type, data.resID);
            if (data.type > 0){
                childCanCut++;
                BattleUIManage.totalWeight += building.GetComponent<Rigidbody2D>().mass;
                // Parented with worldPositionStays false before setBuilding, so the layout's
                // position, angle and scale are applied locally under CanCut or NonCut.
                building.transform.SetParent(CanCut, false);
            }else{
                building.transform.SetParent(NonCut, false);
            }
            building.setBuilding(data, data.type, name, isEnd);
        }
    }

    /// <summary>
    /// 删除生成的建筑
    /// </summary>
    public void deleteBuilding(){
        // Retires the current pieces into a new BuildingCemetery object under GameScene, switching
        // each off; taking the last child each time empties NonCut and CanCut, and nothing here
        // destroys them.
        var temp = new GameObject("BuildingCemetery");
        temp.transform.SetParent(AllParent);
        while (NonCut.childCount > 0){
            NonCut.GetChild(NonCut.childCount - 1).gameObject.SetActive(false);
            NonCut.GetChild(NonCut.childCount-1).SetParent(temp.transform);
        }
        while (CanCut.childCount > 0){
            CanCut.GetChild(CanCut.childCount - 1).gameObject.SetActive(false);
            CanCut.GetChild(CanCut.childCount-1).SetParent(temp.transform);
        }
    }

    /// <summary>
    /// 定住可切割建筑的物理引擎效果
    /// </summary>
    /// <param name="obj"></param>
    private void stopPhysical(object obj){
        // Sets every child of CanCut to Static, switched-off ones included, so pieces stop moving
        // until openPhysical makes them Dynamic again.
        for (int i = CanCut.childCount - 1; i >= 0; i--){
            CanCut.GetChild(i).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static ;
        }
    }

    /// <summary>
    /// 开适用物理效果
    /// </summary>
    public void openPhysical(){
        for (int i = CanCut.childCount - 1; i >= 0; i--){
            CanCut.GetChild(i).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic ;
        }
    }

    /// <summary>
    /// 在完成切割后调用此方法用于切割计数
    /// </summary>
    /// <param name="obj"></param>
    private void updataCutNum(object obj){
        // Counts a cut only if it raised the child count above the pieces standing before it.
        // cutNum never goes below 0.
        if(childCanCut < CanCut.childCount) {
            if(BattleUIManage.cutNum > 0){
                BattleUIManage.cutNum--;
            }
            // The pieces standing now are the next cut's baseline; a cut original is already
            // switched off and goes at the end of the frame.
            childCanCut = 0;
            // E.g. with a baseline of 2, a cut that leaves 4 children, 3 of them active, takes one
            // from cutNum and makes 3 the new baseline.
            for (int i = 0; i < CanCut.childCount; i++){
                if (CanCut.GetChild(i).gameObject.activeSelf){
                    childCanCut++;
                }
            }
            EventManage.Manage.InvokeEvent(EventKey.upDateLine, BattleUIManage.cutNum);
        }
    }

    /// <summary>
    /// 寻找最大通关数
    /// </summary>
    /// <returns></returns>
    public List<int> setMaxPointID() {
        
        // Returns every key of UserFinishDic sorted ascending by a bubble sort, so the largest
        // finished id is last, e.g. keys 5, 2, 9 give [2, 5, 9]; with no entries the list is
        // empty.
        List<int> temp = new List<int>();
        if (OS_User.Mange.UserFinishDic.Count > 0) {
            var enumerator = OS_User.Mange.UserFinishDic.Keys.GetEnumerator();
            while (enumerator.MoveNext()) {
                temp.Add(enumerator.Current);
            }

            for (int j = 0; j < temp.Count - 1; j++) {
                for (int i = 0; i < temp.Count - 1 - j; i++) {
                    if (temp[i] > temp[i + 1]) {
                        int number = temp[i];
                        temp[i] = temp[i + 1];
                        temp[i + 1] = number;
                    }
                }
            }
        }

       return temp;
    }
}
