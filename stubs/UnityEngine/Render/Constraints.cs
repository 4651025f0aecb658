// Stand-in for UnityEngine.Animations' PositionConstraint (plain .NET): moves its transform to its sources each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Animations
{
    [Flags]
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }

    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }

    /// <summary>
    /// While active, after LateUpdate, the chosen axes of the position go to the weighted mean of the sources plus
    /// translationOffset, blended from translationAtRest by weight; the other axes are left alone.
    /// </summary>
    public sealed class PositionConstraint : Behaviour
    {
        List<ConstraintSource> sources_ = new();

        static PositionConstraint()
        {
            EngineLoop.Phase += phase => { if (phase == EnginePhase.LateUpdate) updateAll(); };
        }

        public Axis translationAxis { get; set; } = Axis.X | Axis.Y | Axis.Z;
        public bool constraintActive { get; set; }
        public float weight { get; set; } = 1f;
        public Vector3 translationAtRest { get; set; }
        public Vector3 translationOffset { get; set; }
        public int sourceCount => sources_.Count;

        public int AddSource(ConstraintSource source)
        {
            sources_.Add(source);
            return sources_.Count - 1;
        }

        public void SetSource(int index, ConstraintSource source) => sources_[index] = source;

        void apply()
        {
            Vector3 sum = Vector3.zero;
            float total = 0f;
            foreach (var s in sources_)
            {
                if (s.sourceTransform == null || s.weight <= 0f) continue;
                sum += s.sourceTransform.position * s.weight;
                total += s.weight;
            }
            if (total <= 0f) return;
            var target = Vector3.LerpUnclamped(translationAtRest, sum / total + translationOffset, weight);
            var p = transform.position;
            if ((translationAxis & Axis.X) != 0) p.x = target.x;
            if ((translationAxis & Axis.Y) != 0) p.y = target.y;
            if ((translationAxis & Axis.Z) != 0) p.z = target.z;
            transform.position = p;
        }

        static void updateAll()
        {
            foreach (var c in Object.FindObjectsOfType<PositionConstraint>())
            {
                if (c.enabled && c.constraintActive && c.sourceCount > 0) c.apply();
            }
        }
    }
}
