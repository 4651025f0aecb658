// Stand-in for UnityEngine's Rigidbody, and RigidbodyConstraints: a plain integrated body (no solver).
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
    }

    public class Rigidbody : Component
    {
        bool hasMoveRotation_;
        Quaternion moveRotation_;

        public Rigidbody() { PhysicsWorld.Hook(); }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// Setting this moves the transform at once in this stub, whereas Unity passes a new body
        /// position to the Transform only after the next physics step.
        /// </summary>
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>Turns the body to that rotation at the next physics step.</summary>
        public void MoveRotation(Quaternion rot)
        {
            moveRotation_ = rot;
            hasMoveRotation_ = true;
        }

        /// <summary>One physics step: a pending rotation, then (non-kinematic) gravity, drag and velocity.</summary>
        internal void step(float dt)
        {
            if (hasMoveRotation_) transform.rotation = moveRotation_;
            hasMoveRotation_ = false;
            if (isKinematic) return;

            var v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            v *= Math.Clamp(1f - drag * dt, 0f, 1f);
            var c = constraints;
            v = new Vector3((c & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : v.x,
                (c & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : v.y,
                (c & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : v.z);
            velocity = v;
            if (v.sqrMagnitude > 0f) transform.position += v * dt;

            // Angular velocity is never damped or capped in this stub, unlike Unity, which applies
            // angularDrag and maxAngularVelocity.
            var w = angularVelocity;
            w = new Vector3((c & RigidbodyConstraints.FreezeRotationX) != 0 ? 0f : w.x,
                (c & RigidbodyConstraints.FreezeRotationY) != 0 ? 0f : w.y,
                (c & RigidbodyConstraints.FreezeRotationZ) != 0 ? 0f : w.z);
            float speed = w.magnitude;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * (180f / MathF.PI), w / speed) * transform.rotation;
            }
        }
    }
}
