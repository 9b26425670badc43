/*
 * Tests whether segment AB crosses segment CD and logs the answer instead of returning it. A, B
 * and C must be set as fields beforehand, and D is passed in with its z ignored. The point where
 * the two infinite lines meet is computed first, then checked against both segments' coordinate
 * ranges.
 */
using UnityEngine;




/// <summary>
/// 相交管理器
/// </summary>
public class IntersectManage : BaseManage<IntersectManage>
{
    public Vector2 linePointA = new Vector2();
    public Vector2 linePointB = new Vector2();
    public Vector2 linePointC = new Vector2();
    public void getIntersection(Vector3 linePointD)
    {        // 使用交叉相乘来计算

        Vector2 result = Vector2.zero;
        // For parallel lines the denominators are zero, so float division gives infinity or NaN.
        // Every comparison below then fails and "不相交" is logged.
        result.x = ((linePointB.x - linePointA.x) * (linePointC.x - linePointD.x) * (linePointC.y - linePointA.y) - linePointC.x * (linePointB.x - linePointA.x) * (linePointC.y - linePointD.y) + linePointA.x* (linePointB.y - linePointA.y) * (linePointC.x - linePointD.x)) / ((linePointB.y - linePointA.y) * (linePointC.x - linePointD.x) - (linePointB.x - linePointA.x) * (linePointC.y - linePointD.y));
        result.y = ((linePointB.y - linePointA.y) * (linePointC.y - linePointD.y) * (linePointC.x - linePointA.x) - linePointC.y * (linePointB.y - linePointA.y) * (linePointC.x - linePointD.x) + linePointA.y* (linePointB.x - linePointA.x) * (linePointC.y - linePointD.y)) / ((linePointB.x - linePointA.x) * (linePointC.y - linePointD.y) - (linePointB.y - linePointA.y) * (linePointC.x - linePointD.x));

        // Each product is at most 0 only when the coordinate lies between the two endpoints. For
        // example, x = 1 with A.x = 0 and B.x = 2 gives 1 × −1 = −1, which passes.
        if ((result.x - linePointA.x) * (result.x - linePointB.x) <= 0f && (result.x - linePointC.x) * (result.x - linePointD.x) <= 0f && (result.y - linePointA.y) * (result.y - linePointB.y) <= 0f && (result.y - linePointC.y) * (result.y - linePointD.y) <= 0f)
        {
            Debug.Log("相交");
        }
        else
        {
            Debug.Log("不相交");
        }

    }
}
