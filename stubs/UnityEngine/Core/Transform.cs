// Stand-in for UnityEngine (the Unity engine, a host program): Transform hierarchy and RectTransform layout data.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp = Vector3.zero, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        protected internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => _parent is null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? lr : _parent.rotation * lr;
            set => lr = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation, so a child turned against a
        /// parent with uneven scale gets a different value here than in Unity, which derives it
        /// from the full world matrix.
        /// </summary>
        public Vector3 lossyScale => _parent is null ? ls : Vector3.Scale(_parent.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = lp + lr * Vector3.Scale(ls, p);
            return _parent is null ? local : _parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent is not null) p = _parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (p - lp), ls);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetSiblingIndex(int index)
        {
            if (_parent is null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Clamp(index, 0, _parent.children.Count), this);
        }
        /// <summary>
        /// Walks a copy of the child list taken when the loop starts, so children moved or removed
        /// during a foreach are still each visited once; Unity's enumerator reads the live child
        /// list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.go._name == part);
                if (t is null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            for (var a = p; a is not null; a = a._parent) if (ReferenceEquals(a, this)) { Debug.LogError("SetParent would make a cycle: " + name); return; }
            bool was = Engine.Running(go);
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            var oldRoot = go.Root;
            _parent?.children.Remove(this);
            _parent = p;
            if (p is null) { go.sceneData = oldRoot.sceneData; } else p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                ls = p is null ? ws : Div(ws, p.lossyScale);
            }
            Engine.Transition(go, was);
        }

        internal virtual void CopyLocal(Transform src) { lp = src.lp; lr = src.lr; ls = src.ls; }
    }

    // UI layout as plain data: anchoredPosition is localPosition measured from the anchor reference point in the
    // parent's rect, and rect follows the parent's rect, anchors and sizeDelta as in Unity.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
        Vector2 AnchorReference()
        {
            if (_parent is not RectTransform p) return Vector2.zero;
            var r = p.rect;
            return new Vector2(r.x + r.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                               r.y + r.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
        }
        public Vector2 anchoredPosition
        {
            get { var a = AnchorReference(); return new Vector2(lp.x - a.x, lp.y - a.y); }
            set { var a = AnchorReference(); lp = new Vector3(value.x + a.x, value.y + a.y, lp.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, lp.z); }
            set { anchoredPosition = value; lp.z = value.z; }
        }
        public Rect rect
        {
            get
            {
                Rect pr = _parent is RectTransform p ? p.rect : default;
                float w = pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, h = pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Mul(sizeDelta, pivot);
            set
            {
                var d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Mul(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Mul(sizeDelta, Vector2.one - pivot);
            set
            {
                var d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Mul(d, pivot);
            }
        }

        internal override void CopyLocal(Transform src)
        {
            base.CopyLocal(src);
            if (src is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; }
        }
    }
}
