using UnityEngine;


/// <summary>
/// 单例模式实体类
/// </summary>
public abstract class SingleClass<T> : MonoBehaviour where T : SingleClass<T>
{


    #region 单例模式
    /// <summary>
    /// 静态方法返回泛型实体类
    /// </summary>
    public static T Interface
    {
        get { return _interface; }
    }
    /// <summary>
    /// 静态泛型实体类
    /// </summary>
    private static T _interface;
    /// <summary>
    /// 初始化单例
    /// </summary>
    protected void Awake()
    {
        // The most recent Awake wins, so a second instance replaces the first.
        _interface = this as T;
    }
    /// <summary>
    /// 销毁时设置单例为null
    /// </summary>
    protected void OnDestroy()
    {
        // Destroying any instance clears the reference, even if a different instance is current.
        _interface = null;
    }

    #endregion
}
