using UnityEngine;

public class UnityCallAndroid
{

    /// <summary>
    /// 调Android(静態方法)
    /// </summary>
    /// <typeparam name="T">返回类型</typeparam>
    /// <param name="javaClassName">类名</param>
    /// <param name="methodName">方法名</param>
    /// <param name="args">参数</param>
    /// <returns></returns>
    public static T CallStaticFunction<T>(string javaClassName, string methodName, params object[] args)
    {
        T retVal = default(T);
#if (UNITY_ANDROID && !UNITY_EDITOR) || (UNITY_EDITOR && USE_ANDROID)
        using(AndroidJavaClass javaClass = new AndroidJavaClass(javaClassName))
        {
            retVal = javaClass.CallStatic<T>(methodName,args);
        }
#endif
        return retVal;
    }

    /// <summary>
    /// 调Android(非リターン方式静態)
    /// </summary>
    /// <param name="javaClassName">类名</param>
    /// <param name="methodName">方法名</param>
    /// <param name="args">参数</param>
    public static void CallStaticFunction(string javaClassName, string methodName, params object[] args)
    {
#if (UNITY_ANDROID && !UNITY_EDITOR) || (UNITY_EDITOR && USE_ANDROID)
        using(AndroidJavaClass javaClass = new AndroidJavaClass(javaClassName)) {
            javaClass.CallStatic(methodName,args);
        }
#endif
    }

    /// <summary>
    /// 获取Android静态变量
    /// </summary>
    /// <typeparam name="T">返回类型</typeparam>
    /// <param name="javaClassName">类名</param>
    /// <param name="methodName">变量名</param>
    /// <returns></returns>
    public static T GetStaticVariable<T>(string javaClassName, string methodName)
    {
        T retVal = default(T);
#if (UNITY_ANDROID && !UNITY_EDITOR) || (UNITY_EDITOR && USE_ANDROID)
        using(AndroidJavaClass javaClass = new AndroidJavaClass(javaClassName))
        {
            retVal = javaClass.GetStatic<T>(methodName);
        }
#endif
        return retVal;
    }


}
