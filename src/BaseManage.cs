/*
 * Gives each MonoBehaviour manager T one shared instance: first access adds T to the AllManage
 * object, creating it as a DontDestroyOnLoad object when absent, and OnDestroy clears the cache so
 * the next access adds it again.
 */
using UnityEngine;

/// <summary>
/// 
/// 【分类】 包工具
/// 【描述】 基类
/// </summary>
public abstract class BaseManage<T>:MonoBehaviour where T : BaseManage<T>{

    private static T _manage;
    public static T Manage{
        get{
            if (_manage == null){
                GameObject clone = GameObject.Find("AllManage");
                if (clone == null) {
                    clone = new GameObject ();
                    clone.name = "AllManage";
                    DontDestroyOnLoad(clone);
                }
                _manage = clone.AddComponent<T> ();
            }
            return _manage;
        }
    }

    void OnDestroy(){
        _manage = null;
    }


}
