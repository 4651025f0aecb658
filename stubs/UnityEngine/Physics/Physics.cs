// Stand-in for UnityEngine's Physics queries, RaycastHit, Collision and ContactPoint (plain .NET, bounds-based).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// This is always the collider's own transform, while the engine gives the attached
        /// Rigidbody's transform when there is one, so a hit on a child collider reports the child
        /// here but the body's object there.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    /// <summary>A contact as seen from one side: the other collider, its body and object.</summary>
    public class Collision
    {
        internal Collision(Collider self, Collider other)
        {
            collider = other;
            rigidbody = other != null ? other.attachedRigidbody : null;
            var selfBody = self != null ? self.attachedRigidbody : null;
            relativeVelocity = (selfBody != null ? selfBody.velocity : Vector3.zero) - (rigidbody != null ? rigidbody.velocity : Vector3.zero);
            if (self == null || other == null)
            {
                contacts = Array.Empty<ContactPoint>();
                return;
            }
            var selfCenter = self.bounds.center;
            var point = other.bounds.ClosestPoint(selfCenter);
            var normal = (selfCenter - point).normalized;
            // A single contact is placed at the point of the other's bounds nearest this bounds
            // centre, not from solver contacts as in the engine; a centre inside the other's
            // bounds gives a zero normal, which is reported as up.
            contacts = new[] { new ContactPoint { point = point, normal = normal == Vector3.zero ? Vector3.up : normal,
                thisCollider = self, otherCollider = other } };
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
        public Transform transform => gameObject != null ? gameObject.transform : null;
        public ContactPoint[] contacts { get; }
        public Vector3 relativeVelocity { get; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static readonly HashSet<int> ignoredLayers_ = new HashSet<int>();

        /// <summary>The layer collision matrix (a project setting): colliders of two ignored layers neither touch nor push.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers_.Add(layerPair(layer1, layer2));
            else ignoredLayers_.Remove(layerPair(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers_.Contains(layerPair(layer1, layer2));

        static int layerPair(int a, int b) => Math.Min(a, b) * 32 + Math.Max(a, b);

        /// <summary>The nearest hit along the ray (colliders holding the origin are not hit, as in the engine).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        /// <summary>Every hit along the ray, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0f) return hits.ToArray();
            var dir = direction.normalized;
            foreach (var c in PhysicsWorld.LiveColliders())
            {
                if (passes(c, layerMask, queryTriggerInteraction) && rayHit(c, origin, dir, maxDistance, out var t, out var n))
                {
                    hits.Add(new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = n });
                }
            }
            // Hits are sorted nearest first, whereas the engine leaves the order of RaycastAll
            // undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = new List<Collider>();
            foreach (var c in PhysicsWorld.LiveColliders())
            {
                if (passes(c, layerMask, queryTriggerInteraction) && PhysicsWorld.SphereTouches(c, position, radius)) found.Add(c);
            }
            return found.ToArray();
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents) => CheckBox(center, halfExtents, Quaternion.identity);

        /// <summary>True when the (oriented, taken as its bounding box) box overlaps any collider.</summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var box = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                box.Encapsulate(center + orientation * new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x,
                    (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z));
            }
            foreach (var c in PhysicsWorld.LiveColliders())
            {
                if (!passes(c, layerMask, queryTriggerInteraction)) continue;
                bool touches = c.worldSphere(out var sc, out var sr) ? box.SqrDistance(sc) <= sr * sr : box.Intersects(c.bounds);
                if (touches) return true;
            }
            return false;
        }

        /// <summary>
        /// UseGlobal counts as Collide, as the engine does under its default queriesHitTriggers of
        /// true; there is no such global switch here.
        /// </summary>
        static bool passes(Collider c, int layerMask, QueryTriggerInteraction query) =>
            (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore);

        /// <summary>Ray against a sphere exactly, against any other shape's bounds (slab test).</summary>
        static bool rayHit(Collider c, Vector3 origin, Vector3 dir, float maxDistance, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            if (c.worldSphere(out var center, out var r))
            {
                var oc = origin - center;
                float b = Vector3.Dot(oc, dir), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
                if (cc <= 0f || disc < 0f) return false;
                t = -b - MathF.Sqrt(disc);
                normal = (origin + dir * t - center).normalized;
                return t >= 0f && t <= maxDistance;
            }
            var box = c.bounds;
            Vector3 lo = box.min, hi = box.max;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int enterAxis = -1;
            for (int k = 0; k < 3; k++)
            {
                if (MathF.Abs(dir[k]) < 1e-8f)
                {
                    if (origin[k] < lo[k] || origin[k] > hi[k]) return false;
                    continue;
                }
                float t1 = (lo[k] - origin[k]) / dir[k], t2 = (hi[k] - origin[k]) / dir[k];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) { enter = t1; enterAxis = k; }
                exit = MathF.Min(exit, t2);
            }
            // An origin inside the box (enter < 0) is not a hit, as in the engine.
            if (enterAxis < 0 || enter < 0f || enter > exit || enter > maxDistance) return false;
            t = enter;
            // The normal is the entered face of the world bounds, so a ray along +x into a rotated
            // box or a capsule reports (-1, 0, 0), unlike the engine's surface normal.
            normal[enterAxis] = dir[enterAxis] > 0f ? -1f : 1f;
            return true;
        }
    }
}
