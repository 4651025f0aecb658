// Stand-in for UnityEngine's Bounds (plain .NET, no engine): an axis-aligned box.
using System;

namespace UnityEngine
{
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 center_;
        Vector3 extents_;

        public Bounds(Vector3 center, Vector3 size) { center_ = center; extents_ = size * 0.5f; }

        public Vector3 center { get => center_; set => center_ = value; }
        public Vector3 size { get => extents_ * 2f; set => extents_ = value * 0.5f; }
        public Vector3 extents { get => extents_; set => extents_ = value; }
        public Vector3 min { get => center_ - extents_; set => SetMinMax(value, max); }
        public Vector3 max { get => center_ + extents_; set => SetMinMax(min, value); }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extents_ = (max - min) * 0.5f;
            center_ = min + extents_;
        }

        public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        public void Expand(float amount) => extents_ += new Vector3(amount, amount, amount) * 0.5f;
        public void Expand(Vector3 amount) => extents_ += amount * 0.5f;

        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }

        public bool Intersects(Bounds b)
        {
            Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
            return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
        }

        /// <summary>The point of the box nearest to p (p itself when inside).</summary>
        public Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
        }

        public float SqrDistance(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude;

        public static bool operator ==(Bounds a, Bounds b) => a.center_ == b.center_ && a.extents_ == b.extents_;
        public static bool operator !=(Bounds a, Bounds b) => !(a == b);
        public bool Equals(Bounds other) => center_.Equals(other.center_) && extents_.Equals(other.extents_);
        public override bool Equals(object other) => other is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(center_, extents_);
        public override string ToString() => "Center: " + center_ + ", Extents: " + extents_;
    }
}
