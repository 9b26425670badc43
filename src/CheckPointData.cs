/*
 * Holds one row of level data and turns its comma-separated text fields into random picks on each
 * read. parameterId parses parameter once into a cached int array and then returns a random
 * element on every call. yInterval parses the first two numbers of interval once, draws a value
 * between them, and flips its sign about half the time.
 */
using System;
using UnityEngine;

/// <summary>
/// 关卡数据信息
/// </summary>
[System.Serializable]
public class CheckPointData : Data
{
    /// <summary> 
    /// 参数,留口子
    /// </summary>
    public int checkpoint;
    /// <summary>
    /// 难度
    /// </summary>
    public int distribution;
    /// <summary> 
    /// 难度对应的建筑物下厚度大小
    /// </summary>
    public string parameter = string.Empty;

    /// <summary> 
    /// 建筑物下y坐标偏移量
    /// </summary>
    public string interval = string.Empty;

    private int[] parameterArray;

    private int _interval;

    /// <summary>
    /// 坐标偏移量
    /// </summary>
    private int[] intervalAry;

    public int parameterId
    {
        get
        {
            if (parameterArray == null)
            {
                var ss = parameter.Split(',');
                parameterArray = new int[ss.Length];
                for (var i = 0; i < parameterArray.Length; i++)
                {
                    parameterArray[i] = int.Parse(ss[i]);
                }
            }
            // The int overload of Random.Range excludes its upper bound, so every element can come
            // out. For example, "3,5,7" yields 3, 5 or 7. An empty parameter splits into one empty
            // string, and int.Parse throws on it.
            return parameterArray[UnityEngine.Random.Range(0, parameterArray.Length)];

        }
    }

    public int yInterval
    {
        get
        {
            // An empty interval leaves intervalAry null, so _interval keeps its previous value (0
            // at first) and only the sign flip below applies.
            if (intervalAry == null && !string.IsNullOrEmpty(interval))
            {
                var ss = interval.Split(',');
                intervalAry = new int[2];
                intervalAry[0] = int.Parse(ss[0]);
                intervalAry[1] = int.Parse(ss[1]);
            }

            if (intervalAry != null)
            {
                // The upper bound is exclusive, so "2,5" yields 2, 3 or 4.
                _interval = UnityEngine.Random.Range(intervalAry[0], intervalAry[1]);
            }

            // Range(0, 2) returns 0 or 1. The negation acts on the stored _interval, so with an
            // empty interval successive calls keep flipping the same value.
            if (UnityEngine.Random.Range(0, 2).Equals(0))
            {
                _interval *= -1;
            }

            return _interval;
        }
    }

}
