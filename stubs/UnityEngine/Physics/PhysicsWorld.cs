// Stand-in for the engine's physics step: moves rigidbodies, keeps them out of solid colliders, sends trigger/collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        /// <summary>Solid pairs closer than this count as touching (as the engine's contact offset).</summary>
        const float ContactOffset = 0.01f;

        sealed class Pair
        {
            public Collider A, B;
            public bool Trigger;
            public int Step;
        }

        static bool hooked_;
        static int step_;
        static readonly Dictionary<long, Pair> pairs_ = new Dictionary<long, Pair>();

        /// <summary>Subscribes the step to the player loop once (called by every collider and rigidbody made).</summary>
        internal static void Hook()
        {
            if (hooked_) return;
            hooked_ = true;
            EngineLoop.Phase += phase =>
            {
                if (phase == EnginePhase.FixedUpdate && EngineLoop.RanFixedStep) simulate(Time.fixedDeltaTime);
            };
        }

        /// <summary>Enabled colliders on active, live objects (scene objects only: assets are not found).</summary>
        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (isLive(c)) list.Add(c);
            }
            return list;
        }

        static bool isLive(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static bool isDynamic(Rigidbody rb) => rb != null && !rb.isKinematic;

        internal static bool SphereTouches(Collider c, Vector3 center, float radius) => new Shape(c).Touches(center, radius);

        /// <summary>A collider's world shape for one step: its bounds, and centre and radius when a sphere.</summary>
        struct Shape
        {
            public Bounds Box;
            public bool IsSphere;
            public Vector3 Center;
            public float Radius;

            public Shape(Collider c)
            {
                Box = c.bounds;
                IsSphere = c.worldSphere(out Center, out Radius);
            }

            /// <summary>
            /// A box, capsule or mesh collider is tested against a sphere by the distance to its
            /// world bounds, not to its real surface as in Unity.
            /// </summary>
            public bool Touches(Vector3 center, float radius) => IsSphere
                ? (Center - center).sqrMagnitude <= (Radius + radius) * (Radius + radius)
                : Box.SqrDistance(center) <= radius * radius;
        }

        static bool touching(Shape a, Shape b, float margin)
        {
            if (a.IsSphere) return b.Touches(a.Center, a.Radius + margin);
            if (b.IsSphere) return a.Touches(b.Center, b.Radius + margin);
            // Two shapes that are not spheres meet here when their world bounds, grown by the
            // margin on each side, overlap. A rotated box, a capsule or a mesh collider therefore
            // counts as touching anywhere its axis-aligned bounds reach, unlike Unity's physics,
            // which tests the actual shapes.
            a.Box.Expand(margin * 2f);
            return a.Box.Intersects(b.Box);
        }

        static void simulate(float dt)
        {
            step_++;
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb != null && rb.gameObject.activeInHierarchy) rb.step(dt);
            }

            var cols = LiveColliders();
            var bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++) bodies[i] = cols[i].attachedRigidbody;
            depenetrate(cols, bodies);
            var shapes = new Shape[cols.Count];
            for (int i = 0; i < cols.Count; i++) shapes[i] = new Shape(cols[i]);

            var events = new List<(Pair pair, string kind)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    if (Physics.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool eligible = trigger ? ra != null || rb != null : isDynamic(ra) || isDynamic(rb);
                    if (!eligible || !touching(shapes[i], shapes[j], trigger ? 0f : ContactOffset)) continue;

                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    if (pairs_.TryGetValue(key, out var pair) && pair.Trigger == trigger)
                    {
                        events.Add((pair, "Stay"));
                    }
                    else
                    {
                        if (pair != null) events.Add((pair, "Exit"));
                        pair = new Pair { A = a, B = b, Trigger = trigger };
                        pairs_[key] = pair;
                        events.Add((pair, "Enter"));
                    }
                    pair.Step = step_;
                }
            }

            // Pairs not touching this step (apart, disabled, deactivated or destroyed) end; as in the engine, a
            // pair whose collider was destroyed or deactivated ends without an exit message.
            var ended = new List<long>();
            foreach (var entry in pairs_)
            {
                if (entry.Value.Step != step_) ended.Add(entry.Key);
            }
            foreach (var key in ended)
            {
                var pair = pairs_[key];
                if (present(pair.A) && present(pair.B)) events.Add((pair, "Exit"));
                pairs_.Remove(key);
            }

            foreach (var (pair, kind) in events)
            {
                string name = (pair.Trigger ? "OnTrigger" : "OnCollision") + kind;
                deliver(pair.A, pair.B, name, pair.Trigger);
                deliver(pair.B, pair.A, name, pair.Trigger);
            }
        }

        static bool present(Collider c) => c != null && c.gameObject.activeInHierarchy;

        /// <summary>Sends the message to self's object and to its rigidbody's object (when another), as the engine does.</summary>
        static void deliver(Collider self, Collider other, string name, bool trigger)
        {
            if (self == null || !self.gameObject.activeInHierarchy) return;
            object arg = trigger ? other : new Collision(self, other);
            var go = self.gameObject;
            go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Pushes each non-kinematic body's solid colliders out of other solid colliders along the axis of least
        /// overlap (half each way between two such bodies), cancelling the velocity into the obstacle.
        /// </summary>
        static void depenetrate(List<Collider> cols, Rigidbody[] bodies)
        {
            for (int i = 0; i < cols.Count; i++)
            {
                var body = bodies[i];
                if (cols[i].isTrigger || !isDynamic(body)) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    if (j == i || cols[j].isTrigger || ReferenceEquals(bodies[j], body)) continue;
                    if (Physics.GetIgnoreLayerCollision(cols[i].gameObject.layer, cols[j].gameObject.layer)) continue;
                    // Penetration is measured between axis-aligned world bounds and resolved along
                    // one world axis. Unity instead separates the real shapes along their contact
                    // normal.
                    Bounds a = cols[i].bounds, b = cols[j].bounds;
                    float best = float.PositiveInfinity, sign = 0f;
                    int axis = -1;
                    for (int k = 0; k < 3; k++)
                    {
                        float up = b.max[k] - a.min[k], down = a.max[k] - b.min[k];
                        if (up <= 0f || down <= 0f) { axis = -1; break; }
                        if (up < best) { best = up; sign = 1f; axis = k; }
                        if (down < best) { best = down; sign = -1f; axis = k; }
                    }
                    if (axis < 0) continue;

                    var push = Vector3.zero;
                    push[axis] = sign * best * (isDynamic(bodies[j]) ? 0.5f : 1f);
                    body.transform.position += push;
                    var v = body.velocity;
                    if (v[axis] * sign < 0f)
                    {
                        v[axis] = 0f;
                        body.velocity = v;
                    }
                }
            }
        }
    }
}
