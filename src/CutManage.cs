using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家切割: the player's swipe in the battle cuts the buildings, and each cut made (the player's or
/// the guide's) is reported to the battle.
/// </summary>
public class CutManage : MonoBehaviour
{
    /// <summary> 是否正在画线 </summary>
    private bool isCutting = false;
    /// <summary> 画线开始的屏幕位置 </summary>
    private Vector3 startScreenPos;

    void Update()
    {
        // A touch starts a cut only off the UI, while cuts are left and the guide isn't waiting for
        // its own release.
        if (Input.GetMouseButtonDown(0) && BattleUIManage.cutNum > 0 && BattleUIManage.isclick && !TipsManage.Manage.isTrueClick && !ClickUI.IsPointerOverUIObject(Input.mousePosition))
        {
            isCutting = true;
            startScreenPos = Input.mousePosition;
            BattleUIManage.startCutPos = Camera.main.ScreenToWorldPoint(startScreenPos);
            setSpot(BattleUIManage.sopt_1, startScreenPos);
            setSpot(BattleUIManage.sopt_2, startScreenPos);
            BattleUIManage.moveSopt_2 = true;
        }
        else if (isCutting && Input.GetMouseButtonUp(0))
        {
            isCutting = false;
            BattleUIManage.moveSopt_2 = false;
            BattleUIManage.sopt_1.gameObject.SetActive(false);
            BattleUIManage.sopt_2.gameObject.SetActive(false);
            Pair2f linearPair = new Pair2f(TipsManage.Manage.GetMousePosition(startScreenPos), TipsManage.Manage.GetMousePosition(Input.mousePosition));
            Slicer2D.LinearSliceAll(linearPair, TipsManage.Manage.sliceLayer);
            Slicer2DController.linearEvents.Add(linearPair);
        }
        else if (isCutting && BattleUIManage.moveSopt_2)
        {
            setSpot(BattleUIManage.sopt_2, Input.mousePosition);
        }

        // 上报切割: the count, the cut effect to the end point, then the rise in weight cut off.
        while (Slicer2DController.linearEvents.Count > 0)
        {
            Pair2f pair = Slicer2DController.linearEvents[0];
            Slicer2DController.linearEvents.RemoveAt(0);
            EventManage.Manage.InvokeEvent(EventKey.FinishCut, null);
            EventManage.Manage.InvokeEvent(EventKey.PlayCloseCutEffect, new Vector3(pair.B.x, pair.B.y, 0));
            EventManage.Manage.InvokeEvent(EventKey.upDateScore, getCutWeight() - GameManage.Interface.PlayScore);
        }
    }

    /// <summary>
    /// 圆点放到手指的位置
    /// </summary>
    private void setSpot(RectTransform spot, Vector3 screenPos)
    {
        Vector2 _pos = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(spot.parent as RectTransform, screenPos, BattleUIManage.canvas.worldCamera, out _pos))
        {
            spot.anchoredPosition = _pos;
        }
        spot.gameObject.SetActive(true);
    }

    /// <summary>
    /// 切掉的重量: the pieces under CanCut that carry one spawned name ("3", "3 (1)", "3 (2) (1)")
    /// form one building, and all of its mass but its heaviest piece's is cut off.
    /// </summary>
    private float getCutWeight()
    {
        Dictionary<string, float> totalDic = new Dictionary<string, float>();
        Dictionary<string, float> heaviestDic = new Dictionary<string, float>();
        Transform canCut = ArenaManage.Manage.CanCut;
        for (int i = 0; i < canCut.childCount; i++)
        {
            Transform piece = canCut.GetChild(i);
            if (!piece.gameObject.activeSelf)
            {
                continue;
            }
            string building = piece.name.Split(' ')[0];
            float mass = piece.GetComponent<Rigidbody2D>().mass;
            if (!totalDic.ContainsKey(building))
            {
                totalDic.Add(building, 0);
                heaviestDic.Add(building, 0);
            }
            totalDic[building] += mass;
            heaviestDic[building] = Mathf.Max(heaviestDic[building], mass);
        }
        float weight = 0;
        foreach (string building in totalDic.Keys)
        {
            weight += totalDic[building] - heaviestDic[building];
        }
        return weight;
    }
}
