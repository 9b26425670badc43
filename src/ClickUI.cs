/*
 * Tells whether a screen point lands on UI by raycasting through the current EventSystem. Both
 * methods build a pointer event at the point and collect every hit from RaycastAll. One returns
 * whether any hit exists and the other returns the first hit's object. Both return early when no
 * EventSystem exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class ClickUI
{

    /// <summary>
    /// 判断是否点到UI
    /// </summary>
    /// <param name="screenPosition"></param>
    /// <returns></returns>
    public static bool IsPointerOverUIObject(Vector2 screenPosition)
    {

        if (EventSystem.current == null)
            return false;
        //创建一个点击事件
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        //将点击位置的屏幕坐标赋值给点击事件
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        //向点击处发射射线
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        // A hit from any registered raycaster counts.
        return results.Count > 0;
    }

    public static GameObject getClickUi(Vector2 screenPosition)
    {

        if (EventSystem.current == null)
            return null;
        //创建一个点击事件
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        //将点击位置的屏幕坐标赋值给点击事件
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        //向点击处发射射线
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        // RaycastAll sorts its results, so index 0 is the topmost hit. An empty list gives null.
        if (results.Count > 0) { return results[0].gameObject; }
        else
        {
            return null;
        }

    }
}
