// Stand-in for UnityEngine's AnimationCurve and Keyframe (plain .NET, no engine): Hermite curve, clamped ends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> keys_ = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>A copy of the keys, sorted by time; setting replaces them all.</summary>
        public Keyframe[] keys
        {
            get => keys_.ToArray();
            set
            {
                keys_.Clear();
                if (value != null) keys_.AddRange(value);
                keys_.Sort((p, q) => p.time.CompareTo(q.time));
            }
        }

        public int length => keys_.Count;
        public Keyframe this[int index] => keys_[index];

        /// <summary>Inserts the key in time order; -1 when a key already sits at that time.</summary>
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < keys_.Count && keys_[i].time < key.time) i++;
            if (i < keys_.Count && keys_[i].time == key.time) return -1;
            keys_.Insert(i, key);
            return i;
        }

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        /// <summary>Value at time: cubic Hermite between the surrounding keys; the end values outside the keys.</summary>
        public float Evaluate(float time)
        {
            int n = keys_.Count;
            if (n == 0) return 0f;
            if (time <= keys_[0].time) return keys_[0].value;
            if (time >= keys_[n - 1].time) return keys_[n - 1].value;
            int i = 1;
            while (keys_[i].time < time) i++;
            Keyframe k0 = keys_[i - 1], k1 = keys_[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            // This Keyframe holds no tangent weights, so every segment is plain Hermite, unlike
            // Unity, which also evaluates weighted keys.
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
                   + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
    }
}
