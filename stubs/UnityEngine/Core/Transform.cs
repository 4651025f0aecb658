// Stand-in for UnityEngine's Transform and RectTransform: a real hierarchy with local and world values (plain .NET, no engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPosition_;
        internal Quaternion localRotation_ = Quaternion.identity;
        internal Vector3 localScale_ = Vector3.one;
        internal Transform parent_;
        internal List<Transform> children_ = new();

        internal Transform() { }

        public Vector3 localPosition { get => localPosition_; set => localPosition_ = value; }
        public Quaternion localRotation { get => localRotation_; set => localRotation_ = value; }
        public Vector3 localScale { get => localScale_; set => localScale_ = value; }
        public Vector3 localEulerAngles { get => localRotation_.eulerAngles; set => localRotation_ = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_);
            set => localPosition_ = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent_ == null ? localRotation_ : parent_.rotation * localRotation_;
            set => localRotation_ = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>Parent scales times the local scale (ignores skew, as the engine's lossy scale does).</summary>
        public Vector3 lossyScale => parent_ == null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Transform parent { get => parent_; set => SetParent(value, true); }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parent_ != null) t = t.parent_;
                return t;
            }
        }

        public int childCount => children_.Count;
        public Transform GetChild(int index) => children_[index];

        /// <summary>A descendant by path of child names ("A/B"), inactive ones included.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children_.Find(c => c.gameObject_.name_ == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// The stub enumerates a copy of the child list, so reparenting or destroying children
        /// inside a foreach does not skip any of them, unlike Unity, whose enumerator walks the
        /// live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children_.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == parent_) return;
            for (var t = p; t != null; t = t.parent_)
            {
                if (t == this)
                {
                    Debug.LogError($"Cannot make '{name}' a child of its own descendant.");
                    return;
                }
            }
            bool was = gameObject_.IsLiveActive;
            setParentRaw(p, worldPositionStays);
            Lifecycle.Transition(gameObject_, was);
        }

        /// <summary>Re-links without lifecycle calls; a detached object stays in its former root's scene.</summary>
        internal void setParentRaw(Transform p, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            var scene = gameObject_.rootScene;
            parent_?.children_.Remove(this);
            parent_ = p;
            if (p != null) p.children_.Add(this);
            else gameObject_.sceneData_ = scene;
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            if (p != null)
            {
                var ps = p.lossyScale;
                scale = new Vector3(ps.x != 0f ? scale.x / ps.x : localScale_.x, ps.y != 0f ? scale.y / ps.y : localScale_.y,
                    ps.z != 0f ? scale.z / ps.z : localScale_.z);
            }
            localScale_ = scale;
        }

        private List<Transform> siblings()
        {
            if (parent_ != null) return parent_.children_;
            var roots = new List<Transform>();
            foreach (var g in gameObject_.scene.GetRootGameObjects()) roots.Add(g.transform);
            return roots;
        }

        /// <summary>Reorders among the parent's children (root objects keep their creation order).</summary>
        public void SetSiblingIndex(int index)
        {
            // For a root object this stub returns without moving it, whereas Unity also reorders
            // root objects among the roots of their scene.
            if (parent_ == null) return;
            var list = parent_.children_;
            list.Remove(this);
            list.Insert(System.Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition_ + localRotation_ * Vector3.Scale(localScale_, p);
            return parent_ == null ? v : parent_.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = parent_ == null ? p : parent_.InverseTransformPoint(p);
            v = Quaternion.Inverse(localRotation_) * (v - localPosition_);
            return new Vector3(div(v.x, localScale_.x), div(v.y, localScale_.y), div(v.z, localScale_.z));
        }

        private static float div(float a, float b) => b != 0f ? a / b : 0f;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        /// <summary>Rotates by angle degrees about a world axis through a world point (position and rotation).</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        /// <summary>Turns +z toward the point; a point at the own position leaves the rotation as it is.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(direction, worldUp);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => rotate(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
            => rotate(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => rotate(Quaternion.AngleAxis(angle, axis), relativeTo);

        private void rotate(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation_ = localRotation_ * q;
            else rotation = q * rotation;
        }

    }

    /// <summary>A Transform with the UI layout values; they are kept as set, no layout runs.</summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 anchorMin_ = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMax_ = new Vector2(0.5f, 0.5f);
        private Vector2 anchoredPosition_;
        private Vector2 sizeDelta_ = new Vector2(100f, 100f);
        private Vector2 pivot_ = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchorMin { get => anchorMin_; set => anchorMin_ = value; }
        public Vector2 anchorMax { get => anchorMax_; set => anchorMax_ = value; }
        /// <summary>
        /// Setting this only stores the value and leaves localPosition and position untouched,
        /// unlike Unity, where changing the anchored position moves the transform's local position
        /// within its parent.
        /// </summary>
        public Vector2 anchoredPosition { get => anchoredPosition_; set => anchoredPosition_ = value; }
        public Vector2 sizeDelta { get => sizeDelta_; set => sizeDelta_ = value; }
        public Vector2 pivot { get => pivot_; set => pivot_ = value; }

        /// <summary>Lower-left corner relative to the anchors; setting it keeps offsetMax.</summary>
        public Vector2 offsetMin
        {
            get => anchoredPosition_ - Vector2.Scale(sizeDelta_, pivot_);
            set
            {
                var d = value - offsetMin;
                sizeDelta_ -= d;
                anchoredPosition_ += Vector2.Scale(d, Vector2.one - pivot_);
            }
        }

        /// <summary>Upper-right corner relative to the anchors; setting it keeps offsetMin.</summary>
        public Vector2 offsetMax
        {
            get => anchoredPosition_ + Vector2.Scale(sizeDelta_, Vector2.one - pivot_);
            set
            {
                var d = value - offsetMax;
                sizeDelta_ += d;
                anchoredPosition_ += Vector2.Scale(d, pivot_);
            }
        }

        /// <summary>The rectangle in local space: sizeDelta plus the anchors' share of the parent rectangle.</summary>
        public Rect rect
        {
            get
            {
                var parentSize = parent_ is RectTransform p ? p.rect.size : Vector2.zero;
                var size = sizeDelta_ + Vector2.Scale(anchorMax_ - anchorMin_, parentSize);
                return new Rect(-pivot_.x * size.x, -pivot_.y * size.y, size.x, size.y);
            }
        }
    }
}
