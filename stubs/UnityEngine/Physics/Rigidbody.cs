// Stand-in for UnityEngine's Rigidbody, RigidbodyConstraints and ForceMode: a plain integrated body (no solver).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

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
        bool hasMovePosition_;
        bool hasMoveRotation_;
        Vector3 movePosition_;
        Quaternion moveRotation_;

        public Rigidbody() { PhysicsWorld.Hook(); }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>Moves the body to that position at the next physics step.</summary>
        public void MovePosition(Vector3 position)
        {
            movePosition_ = position;
            hasMovePosition_ = true;
        }

        /// <summary>Turns the body to that rotation at the next physics step.</summary>
        public void MoveRotation(Quaternion rot)
        {
            moveRotation_ = rot;
            hasMoveRotation_ = true;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (dt / mass); break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>One physics step: pending moves, then (non-kinematic) gravity, drag and velocity.</summary>
        internal void step(float dt)
        {
            if (hasMovePosition_) transform.position = movePosition_;
            if (hasMoveRotation_) transform.rotation = moveRotation_;
            hasMovePosition_ = hasMoveRotation_ = false;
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
