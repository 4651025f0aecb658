// Stand-in for UnityEngine's Collider family and PhysicMaterial: shapes reduced to world bounds (plain .NET, no engine).
using System;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
        public float bounciness;
    }

    public abstract class Collider : Component
    {
        protected Collider() { PhysicsWorld.Hook(); }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or the nearest parent, as the engine attaches it.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                var rb = GetComponentInParent<Rigidbody>();
                return rb != null ? rb : null;
            }
        }

        /// <summary>World-space axis-aligned bounds of the shape (a rotated box gives its rotated corners' box).</summary>
        public Bounds bounds => worldBounds();

        internal abstract Bounds worldBounds();

        /// <summary>True (with world centre and radius) when the shape is a sphere, for exact sphere tests.</summary>
        internal virtual bool worldSphere(out Vector3 center, out float radius)
        {
            center = default;
            radius = 0f;
            return false;
        }

        /// <summary>Bounds of the local box (center, size) put through this transform.</summary>
        protected Bounds boxBounds(Vector3 center, Vector3 size)
        {
            var half = size * 0.5f;
            Vector3 min = default, max = default;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x,
                    (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                var p = transform.TransformPoint(corner);
                min = i == 0 ? p : Vector3.Min(min, p);
                max = i == 0 ? p : Vector3.Max(max, p);
            }
            var b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }

        internal static Vector3 abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds worldBounds() => boxBounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal override Bounds worldBounds()
        {
            worldSphere(out var c, out var r);
            return new Bounds(c, Vector3.one * (2f * r));
        }

        internal override bool worldSphere(out Vector3 c, out float r)
        {
            var s = abs(transform.lossyScale);
            c = transform.TransformPoint(center);
            r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>Axis of the capsule: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;

        internal override Bounds worldBounds()
        {
            var s = abs(transform.lossyScale);
            var axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float axisScale = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            float radiusScale = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
            float r = radius * radiusScale;
            float half = Math.Max(height * axisScale * 0.5f, r);
            var worldAxis = abs(transform.rotation * axis);
            var extents = worldAxis * (half - r) + Vector3.one * r;
            return new Bounds(transform.TransformPoint(center), extents * 2f);
        }
    }

    /// <summary>A mesh collider taken as the box of its mesh's bounds (the object's MeshFilter mesh when none is set).</summary>
    public class MeshCollider : Collider
    {
        Mesh mesh_;

        public Mesh sharedMesh
        {
            get
            {
                if (mesh_ == null)
                {
                    var filter = GetComponent<MeshFilter>();
                    if (filter != null) mesh_ = filter.sharedMesh;
                }
                return mesh_;
            }
            set => mesh_ = value;
        }

        internal override Bounds worldBounds()
        {
            var mesh = sharedMesh;
            var local = mesh != null ? mesh.bounds : default;
            return boxBounds(local.center, local.size);
        }
    }
}
