/*
 * Keeps one instance per window id, loaded from Resources on first request and placed under the
 * MainCanvas/Window transform. A stack of back actions runs one at a time when returning to a
 * previous layer. resetWindow hides every cached window and empties that stack. Shop item arrays
 * are also built lazily from the ShopSortData and ShopData tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowManage
{
	private Transform _wparent;
	private Transform wParent
	{
		get
		{
			// Found by path on first use and cached; if that Transform is destroyed, Unity's null
			// check fails and the next access searches again.
			if (_wparent == null)
			{
				_wparent = GameObject.Find("MainCanvas/Window").transform;
			}
			return _wparent;
		}
	}

	public static WindowManage Manage
	{
		get
		{
			if (_manage == null)
			{
				_manage = new WindowManage();
			}
			return _manage;
		}
		
	}

	private static WindowManage _manage;

    /// <summary>
    /// 窗口上层
    /// </summary>
    private Stack<Action> previousLayerStack;
    public void addPreviousLayer(Action actionCallBack) {
        previousLayerStack.Push(actionCallBack);
    }
    public void onReturnToThePreviousLayer() {
        // An empty stack is ignored; otherwise only the most recently added action runs.
        if (previousLayerStack.Count > 0)
        {
            Action actionCallBack = previousLayerStack.Pop();
            actionCallBack();
        }
    }
    public void clearPreviousLayer()
    {
        previousLayerStack.Clear();
    }

    private WindowManage()
	{
        windowDic = new Dictionary<WindowID, GameWindow>();
        previousLayerStack = new Stack<Action>();
	}
    /// <summary>
    /// 窗体字典
    /// </summary>
    Dictionary<WindowID, GameWindow> windowDic;

    public void createWindow<T>(WindowID gwid, Action<T> callBack)
        where T : GameWindow
    {
        if (windowDic.ContainsKey(gwid))
        {
            // The cached window is cast to T, so asking for the same id with an unrelated window
            // type throws.
            callBack((T)windowDic[gwid]);
        }
        else
        {
            windowDic.Add(gwid, null);
            string path = "GameWindow/" + gwid;
            GameObject obj = Resources.Load<GameObject>(path);
            // The prefab must carry a T component; the copy stays inactive, leaving it to the
            // callback to show it.
            obj = GameObject.Instantiate(obj);
            obj.SetActive(false);
            GameWindow win = obj.GetComponent<T>();
            win.init();

            windowDic[gwid] = win;
            windowDic[gwid].transform.SetParent(wParent, false);
            callBack((T)windowDic[gwid]);
        }
        // Moving the window to the last sibling index draws it above the other windows under the
        // same parent.
        windowDic[gwid].transform.SetSiblingIndex(wParent.childCount);
    }

    public void resetWindow()
    {
        foreach (GameWindow item in this.windowDic.Values)
        {
            item.gameObject.SetActive(false);
        }
        clearPreviousLayer();

    }
    
    private int[][] _ShopSortAry;
    private int[][] ShopSortAry{
        get {
            if(_ShopSortAry==null){
                // Rows are read by ids 1 to Count, and each row's randomprice fills sortPrice.
                // Each ItemAry entry maps to that ShopData row's resource. sortPrice is filled
                // only by this first access.
                _ShopSortAry = new int[DataManage.Manage.getTable<ShopSortData>().table.Count][];
                sortPrice = new int[_ShopSortAry.Length];
                for(int i=1;i<=DataManage.Manage.getTable<ShopSortData>().table.Count;i++){
                    sortPrice[i-1] = DataManage.Manage.getTable<ShopSortData>().getData(i).randomprice;
                    int[] tempAry = DataManage.Manage.getTable<ShopSortData>().getData(i).ItemAry;
                    int[] orderIdAry = new int[tempAry.Length];
                    for(int j=1;j<=tempAry.Length;j++){
                        orderIdAry[j-1] = DataManage.Manage.getTable<ShopData>().getData(tempAry[j-1]).resource;
                    }
                    _ShopSortAry[i-1] = orderIdAry;
                }
            }
            return _ShopSortAry;
        }
    }

    private int[] sortPrice;
    public bool isShowPlaint{
        get {
            // Walking the arrays builds them on first use; the result is always false.
            for(int i=0;i<ShopSortAry.Length;i++){
                for(int j=0;j<ShopSortAry[i].Length;j++){
                }
            }
            return false;
        }
    }
}
