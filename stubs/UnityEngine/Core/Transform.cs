// Stand-in for UnityEngine.Transform and UnityEngine.RectTransform (Unity engine): local/world position,
// rotation and scale, the parent/child hierarchy and sibling order.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Vector3 localPos;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;
        private Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => parentTr == null ? localPos : parentTr.TransformPoint(localPos);
            set => localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTr == null ? localRot : parentTr.rotation * localRot;
            set => localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }

        public Vector3 lossyScale => parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl);

        public Vector3 right => rotation * new Vector3(1f, 0f, 0f);

        /// <summary>
        /// Scales by the component-wise lossyScale and then rotates, which agrees with Unity only
        /// until a rotated transform sits under a non-uniformly scaled ancestor; Unity composes
        /// each level's scale and rotation in turn, so such points land elsewhere.
        /// </summary>
        private Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        private Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        // ---- hierarchy ----
        public Transform parent { get => parentTr; set => SetParent(value); }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTr != null) t = t.parentTr;
                return t;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr) return;
            for (Transform t = p; t != null; t = t.parentTr)
                if (t == this) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTr?.children.RemoveRef(this);
            parentTr = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
            }
            if (p == null) Engine.MoveToEnd(gameObject);
            Engine.Refresh(gameObject);
        }

        public void SetAsLastSibling()
        {
            if (parentTr == null) { Engine.MoveToEnd(gameObject); return; }
            parentTr.children.RemoveRef(this);
            parentTr.children.Add(this);
        }

        /// <summary>Finds a child by name, or by a path such as "Panel/Button".</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal void CopyFrom(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
            parentTr = other.parentTr;
            if (parentTr != null) parentTr.children[parentTr.children.IndexOfRef(other)] = this;
            foreach (var c in other.children) { children.Add(c); c.parentTr = this; }
            other.children.Clear();
            other.parentTr = null;
        }

        internal void SetParentRaw(Transform p)
        {
            parentTr = p;
            p?.children.Add(this);
        }

        internal void DetachRaw()
        {
            parentTr?.children.RemoveRef(this);
            parentTr = null;
        }
    }

    public class RectTransform : Transform
    {
        internal RectTransform() { }
    }
}
