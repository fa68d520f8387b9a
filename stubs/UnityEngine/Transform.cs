// Stand-in for the Unity engine (Transform, RectTransform, Space): the hierarchy, with local and world
// position, rotation and scale kept consistent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, localScl = new Vector3(1, 1, 1);
        Quaternion localRot = Quaternion.identity;

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        /// <summary>
        /// Matches only a direct child's whole name; Unity's Find also takes a slash-separated path
        /// that reaches deeper descendants.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (var c in children) if (c.name == n) return c;
            return null;
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool before = go.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (before != go.activeInHierarchy) Engine.ActiveChanged(go, !before);
        }
        internal void SetParentRaw(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }
        internal void CopyLocal(Transform src)
        {
            localPos = src.localPos; localRot = src.localRot; localScl = src.localScl;
            if (src is RectTransform rs && this is RectTransform rd) rd.sizeDelta = rs.sizeDelta;
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScl;
                var p = parentTransform.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Vector3 TransformPoint(Vector3 p)
        {
            var s = lossyScale;
            return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public void Translate(float x, float y, float z, Space space)
        {
            var v = new Vector3(x, y, z);
            position += space == Space.World ? v : rotation * v;
        }
        public void Translate(Vector3 v) { Translate(v.x, v.y, v.z, Space.Self); }
        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            localRot = localRot * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Just the local x and y here; in Unity it is measured from the anchors, so it equals
        /// localPosition only when the anchors meet at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// Centred on the local origin with size sizeDelta, which Unity gives only for a centre
        /// pivot and non-stretching anchors; pivot and anchors are not modelled here.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
