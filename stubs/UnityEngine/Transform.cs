// Stand-in for the game engine's Transform and RectTransform: the hierarchy, and a 2D place
// (position, rotation about z, scale) with the local/world mapping that follows from it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPos = position;
            float worldAngle = rotationZ;
            Vector3 worldScale = lossyScale;
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            else
            {
                EngineLoop.roots.Remove(gameObject);
            }
            _parent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else
            {
                EngineLoop.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = worldPos;
                localEulerAngles.z = worldAngle - (p == null ? 0 : p.rotationZ);
                Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
            if (!wasActive && gameObject.activeInHierarchy)
            {
                EngineLoop.awaken(gameObject);
            }
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, unlike the engine, which also reorders root
            // objects in the scene.
            List<Transform> siblings = _parent == null ? null : _parent.children;
            if (siblings == null)
            {
                return;
            }
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        /// <summary>
        /// A child path "a/b/c", inactive children included.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        internal float rotationZ
        {
            get { return localEulerAngles.z + (_parent == null ? 0 : _parent.rotationZ); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = _parent == null ? Vector3.one : _parent.lossyScale;
                return new Vector3(localScale.x * s.x, localScale.y * s.y, localScale.z * s.z);
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            // Only the z angle enters the mapping; the x and y angles are stored but ignored,
            // where the engine rotates about all three axes.
            float rad = localEulerAngles.z * Mathf.Deg2Rad;
            float x = p.x * localScale.x;
            float y = p.y * localScale.y;
            Vector3 local = new Vector3(x * Mathf.Cos(rad) - y * Mathf.Sin(rad) + localPosition.x, x * Mathf.Sin(rad) + y * Mathf.Cos(rad) + localPosition.y, p.z * localScale.z + localPosition.z);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null)
            {
                p = _parent.InverseTransformPoint(p);
            }
            float rad = -localEulerAngles.z * Mathf.Deg2Rad;
            float x = p.x - localPosition.x;
            float y = p.y - localPosition.y;
            return new Vector3((x * Mathf.Cos(rad) - y * Mathf.Sin(rad)) / localScale.x, (x * Mathf.Sin(rad) + y * Mathf.Cos(rad)) / localScale.y, (p.z - localPosition.z) / localScale.z);
        }
    }

    /// <summary>
    /// A UI transform; its place is in screen pixels under a canvas that sits at the screen's centre.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            // Anchors and pivot play no part here, so this is just the local x and y, where the
            // engine measures it from the anchors.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
