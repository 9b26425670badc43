using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据表管理器: each table is loaded from Resources/Data/&lt;row type&gt; on first use and kept.
/// </summary>
public class DataManage
{
    private static DataManage _manage;
    public static DataManage Manage
    {
        get
        {
            if (_manage == null)
            {
                _manage = new DataManage();
            }
            return _manage;
        }
    }

    /// <summary>
    /// 已加载的表
    /// </summary>
    private Dictionary<Type, object> tableDic = new Dictionary<Type, object>();

    private DataManage()
    {
    }

    /// <summary>
    /// A missing file gives an empty table.
    /// </summary>
    public DataTable<T> getTable<T>() where T : Data
    {
        if (!tableDic.ContainsKey(typeof(T)))
        {
            DataTable<T> dataTable = new DataTable<T>();
            TextAsset text = Resources.Load<TextAsset>("Data/" + typeof(T).Name);
            if (text != null)
            {
                DataArray<T> rows = JsonUtility.FromJson<DataArray<T>>(text.text);
                foreach (T row in rows.dataArray)
                {
                    dataTable.table[row.id] = row;
                }
            }
            tableDic.Add(typeof(T), dataTable);
        }
        return (DataTable<T>)tableDic[typeof(T)];
    }

    /// <summary>
    /// 加载常驻表
    /// </summary>
    public void initForeverTable()
    {
        getTable<ArenaLayoutData>();
        getTable<ParameterData>();
        getTable<NotifyData>();
    }
}

/// <summary>
/// One table's rows by id.
/// </summary>
public class DataTable<T> where T : Data
{
    public Dictionary<int, T> table = new Dictionary<int, T>();

    /// <summary>
    /// null for an id the table lacks.
    /// </summary>
    public T getData(int id)
    {
        T data;
        table.TryGetValue(id, out data);
        return data;
    }
}
