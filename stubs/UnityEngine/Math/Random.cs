// Stand-in for UnityEngine's Random (plain .NET, no engine): one global xorshift128 generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        struct State
        {
            internal uint s0, s1, s2, s3;
        }

        // A fixed seed, so that runs of the host repeat exactly.
        static State state_ = Seeded(0);

        static State Seeded(int seed)
        {
            State st;
            st.s0 = (uint)seed;
            st.s1 = st.s0 * 1812433253u + 1u;
            st.s2 = st.s1 * 1812433253u + 1u;
            st.s3 = st.s2 * 1812433253u + 1u;
            if ((st.s0 | st.s1 | st.s2 | st.s3) == 0) st.s3 = 1;
            return st;
        }

        static uint Next()
        {
            uint t = state_.s0 ^ (state_.s0 << 11);
            state_.s0 = state_.s1;
            state_.s1 = state_.s2;
            state_.s2 = state_.s3;
            state_.s3 = state_.s3 ^ (state_.s3 >> 19) ^ t ^ (t >> 8);
            return state_.s3;
        }

        /// <summary>Uniform in [0, 1], both ends included.</summary>
        public static float value => (Next() & 0x7FFFFFu) / (float)0x7FFFFF;

        /// <summary>Uniform in [min, max] (both included).</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        /// <summary>Uniform integer in [min, max) (max excluded); min when they are equal; (max, min] when max &lt; min.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            long span = (long)maxExclusive - minInclusive;
            long r = (long)(Next() % (ulong)Math.Abs(span));
            return (int)(span > 0 ? minInclusive + r : minInclusive - r);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float r = Mathf.Sqrt(value), a = value * 2f * Mathf.PI;
                return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = value * 2f * Mathf.PI, r = Mathf.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(value);
    }
}
