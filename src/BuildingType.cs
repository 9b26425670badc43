using UnityEngine;

/// <summary>
/// function:Building
/// </summary>
public enum BuildingType
{
    /// <summary>
    /// Listed first, so nonCut is value 0 and the default of an unset field.
    /// </summary>
    nonCut, //非可切割
    canCut  //可切割,并指定对应道具
}
