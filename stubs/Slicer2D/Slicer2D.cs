// Replacement for the Slicer2D plug-in: a line cut across every sliceable object. An object that
// the segment crosses from outside to outside is divided along the line into two copies under the
// same parent, "<name> (1)" and "<name> (2)", each with its part of the polygon and of the mass (by
// area); the original is taken out of play and destroyed.
using System.Collections.Generic;
using UnityEngine;

public class Slice2DLayer
{
    public enum Type
    {
        All,
        Selected
    }

    private Type layerType = Type.All;

    public static Slice2DLayer Create()
    {
        return new Slice2DLayer();
    }

    public void SetLayerType(Type type)
    {
        layerType = type;
    }
}

public class Vector2f
{
    public float x;
    public float y;

    public Vector2f(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2f(Vector3 v) : this(v.x, v.y)
    {
    }

    public void Set(Vector2f v)
    {
        x = v.x;
        y = v.y;
    }
}

public class Pair2f
{
    public Vector2f A;
    public Vector2f B;

    public Pair2f(Vector2f a, Vector2f b)
    {
        A = a;
        B = b;
    }

    public static Pair2f Zero()
    {
        return new Pair2f(new Vector2f(0, 0), new Vector2f(0, 0));
    }
}

public class Slicer2DController
{
    /// <summary>
    /// The linear cuts made, for whoever reports them.
    /// </summary>
    public static List<Pair2f> linearEvents = new List<Pair2f>();
}

/// <summary>
/// Marks its object as sliceable; the polygon is its PolygonCollider2D, placed by its transform.
/// </summary>
public class Slicer2D : MonoBehaviour
{
    public static void LinearSliceAll(Pair2f slice, Slice2DLayer layer)
    {
        foreach (Slicer2D slicer in FindObjectsOfType<Slicer2D>())
        {
            if (slicer.enabled)
            {
                slicer.linearSlice(slice);
            }
        }
    }

    private void linearSlice(Pair2f slice)
    {
        Vector2 a = transform.InverseTransformPoint(new Vector3(slice.A.x, slice.A.y, transform.position.z));
        Vector2 b = transform.InverseTransformPoint(new Vector3(slice.B.x, slice.B.y, transform.position.z));
        Vector2[] polygon = GetComponent<PolygonCollider2D>().points;
        if (contains(polygon, a) || contains(polygon, b) || !crosses(polygon, a, b))
        {
            return;
        }
        List<Vector2> left = clip(polygon, a, b, 1);
        List<Vector2> right = clip(polygon, a, b, -1);
        float leftArea = area(left);
        float rightArea = area(right);
        if (leftArea < 1e-6f || rightArea < 1e-6f)
        {
            return;
        }
        makePiece(left, leftArea / (leftArea + rightArea), " (1)");
        makePiece(right, rightArea / (leftArea + rightArea), " (2)");
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    private void makePiece(List<Vector2> points, float share, string suffix)
    {
        GameObject piece = Instantiate(gameObject);
        piece.name = name + suffix;
        piece.transform.SetParent(transform.parent, false);
        piece.transform.localPosition = transform.localPosition;
        piece.transform.localEulerAngles = transform.localEulerAngles;
        piece.transform.localScale = transform.localScale;
        piece.GetComponent<PolygonCollider2D>().points = points.ToArray();
        Rigidbody2D body = piece.GetComponent<Rigidbody2D>();
        if (body != null)
        {
            body.mass = GetComponent<Rigidbody2D>().mass * share;
        }
    }

    private static float side(Vector2 a, Vector2 b, Vector2 p)
    {
        return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
    }

    private static bool contains(Vector2[] polygon, Vector2 p)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            Vector2 pi = polygon[i];
            Vector2 pj = polygon[j];
            if ((pi.y > p.y) != (pj.y > p.y) && p.x < (pj.x - pi.x) * (p.y - pi.y) / (pj.y - pi.y) + pi.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    private static bool crosses(Vector2[] polygon, Vector2 a, Vector2 b)
    {
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            if (side(a, b, polygon[i]) * side(a, b, polygon[j]) < 0 && side(polygon[j], polygon[i], a) * side(polygon[j], polygon[i], b) < 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The part of the polygon on one side of the line (sign 1: left of a to b, -1: right).
    /// </summary>
    private static List<Vector2> clip(Vector2[] polygon, Vector2 a, Vector2 b, float sign)
    {
        List<Vector2> result = new List<Vector2>();
        for (int i = 0; i < polygon.Length; i++)
        {
            Vector2 current = polygon[i];
            Vector2 next = polygon[(i + 1) % polygon.Length];
            float sc = side(a, b, current) * sign;
            float sn = side(a, b, next) * sign;
            if (sc >= 0)
            {
                result.Add(current);
            }
            if ((sc > 0 && sn < 0) || (sc < 0 && sn > 0))
            {
                float t = sc / (sc - sn);
                result.Add(new Vector2(current.x + (next.x - current.x) * t, current.y + (next.y - current.y) * t));
            }
        }
        return result;
    }

    private static float area(List<Vector2> polygon)
    {
        float sum = 0;
        for (int i = 0; i < polygon.Count; i++)
        {
            Vector2 p = polygon[i];
            Vector2 q = polygon[(i + 1) % polygon.Count];
            sum += p.x * q.y - q.x * p.y;
        }
        return Mathf.Abs(sum / 2);
    }
}
