/// <summary>
/// Keys of the game's events, for EventManage.
/// </summary>
public enum EventKey
{
    GameEnterArena,//进入关卡
    CreateCheckPoint,//生成关卡
    ClearPhysical,//定住物理
    FinishCut,//切割完成
    PlayCloseCutEffect,//切割特效
    upDateScore,//增加分数
    upDateLine,//更新剪刀次数
    PlayScoreChange,//分数改变
    PlayLineChange,//行数改变
    ReturnToTheHall,//返回大厅
    deleteBuilding,//删除建筑
    TipsPassAnim,//指引动画
    showTipsLine,//指引线
    clearBattleData,//清空战斗数据
}
