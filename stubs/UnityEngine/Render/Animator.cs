// Stand-in for UnityEngine's Animator and its assets (plain .NET): parameters, a current state per layer, clip
// time and animation events; no pose is computed.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Avatar : Object
    {
    }

    public class AnimationEvent
    {
        public string functionName { get; set; } = "";
        /// <summary>Seconds from the start of the clip.</summary>
        public float time { get; set; }
        public string stringParameter { get; set; } = "";
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public class AnimationClip : Object
    {
        AnimationEvent[] events_ = Array.Empty<AnimationEvent>();

        public AnimationClip() { name = ""; }

        /// <summary>Seconds (set by whoever makes the clip: there are no curves here to measure).</summary>
        public float length { get; set; }

        public AnimationEvent[] events
        {
            get => (AnimationEvent[])events_.Clone();
            set => events_ = value == null ? Array.Empty<AnimationEvent>() : (AnimationEvent[])value.Clone();
        }

        public void AddEvent(AnimationEvent evt)
        {
            var a = new AnimationEvent[events_.Length + 1];
            events_.CopyTo(a, 0);
            a[^1] = evt;
            events_ = a;
        }

        internal AnimationEvent[] eventsView => events_;
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { name = ""; }

        public AnimationClip[] animationClips { get; set; } = Array.Empty<AnimationClip>();

        internal AnimationClip findClip(string clipName)
        {
            foreach (var c in animationClips)
            {
                if (c != null && c.name == clipName) return c;
            }
            return null;
        }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        /// <summary>Played time over the clip's length (0 while no clip of the state's name exists).</summary>
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }

    }

    public class Animator : Behaviour
    {
        const string BaseLayer = "Base Layer";

        sealed class LayerState
        {
            internal string fullPath;
            internal string shortName;
            internal float time;
            /// <summary>Seconds left of the cross-fade into this state.</summary>
            internal float fade;
        }

        // Runtime state (a copy made by Instantiate starts without it, as in the engine).
        readonly Dictionary<string, float> parameters_ = new();
        readonly Dictionary<int, float> weights_ = new();
        readonly Dictionary<int, LayerState> layers_ = new();

        static Animator()
        {
            EngineLoop.Phase += phase => { if (phase == EnginePhase.Update) updateAll(); };
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>No pose moves the root here, so the root follows the object's own transform.</summary>
        public Vector3 rootPosition => transform.position;
        public Quaternion rootRotation => transform.rotation;

        public void SetFloat(string name, float value) => parameters_[name] = value;
        public float GetFloat(string name) => parameters_.TryGetValue(name, out var v) ? v : 0f;
        public void SetBool(string name, bool value) => parameters_[name] = value ? 1f : 0f;
        public bool GetBool(string name) => GetFloat(name) != 0f;

        public void SetLayerWeight(int layerIndex, float weight) => weights_[layerIndex] = weight;

        /// <summary>The base layer always weighs 1; other layers start at 0.</summary>
        public float GetLayerWeight(int layerIndex)
            => layerIndex == 0 ? 1f : weights_.TryGetValue(layerIndex, out var w) ? w : 0f;

        /// <summary>True while the layer cross-fades into its state (for the duration the fade asked).</summary>
        public bool IsInTransition(int layerIndex) => layers_.TryGetValue(layerIndex, out var ls) && ls.fade > 0f;

        /// <summary>Goes to the state; a state already playing keeps its time unless normalizedTime is given.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var ls = enter(stateName, layer, out bool same);
            ls.fade = 0f;
            if (!float.IsNegativeInfinity(normalizedTime)) ls.time = normalizedTime * clipLength(ls);
            else if (!same) ls.time = 0f;
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1,
            float fixedTimeOffset = 0f, float normalizedTransitionTime = 0f)
        {
            var ls = enter(stateName, layer, out _);
            ls.time = fixedTimeOffset;
            ls.fade = fixedTransitionDuration;
        }

        /// <summary>Host: the full path of the state the layer plays ("" before any).</summary>
        public string CurrentStateName(int layerIndex) => layers_.TryGetValue(layerIndex, out var ls) ? ls.fullPath : "";

        /// <summary>"Base Layer.X" plays X on layer 0; a bare name goes to the given layer (0 when -1).</summary>
        LayerState enter(string stateName, int layer, out bool same)
        {
            if (layer < 0) layer = 0;
            string fullPath = stateName.Contains('.') ? stateName : layer == 0 ? BaseLayer + "." + stateName : stateName;
            string shortName = stateName.Substring(stateName.LastIndexOf('.') + 1);
            same = layers_.TryGetValue(layer, out var ls) && ls.fullPath == fullPath;
            if (!same) layers_[layer] = ls = new LayerState { fullPath = fullPath, shortName = shortName };
            return ls;
        }

        AnimationClip clipOf(LayerState ls) => runtimeAnimatorController != null ? runtimeAnimatorController.findClip(ls.shortName) : null;

        float clipLength(LayerState ls) => clipOf(ls)?.length ?? 0f;

        /// <summary>
        /// One animator step: every layer's state time advances; events of the playing clip whose time was passed
        /// are sent to the object's scripts; then OnAnimatorMove, which takes the place of applying root motion.
        /// </summary>
        void step(float dt)
        {
            foreach (var kv in new List<KeyValuePair<int, LayerState>>(layers_))
            {
                var ls = kv.Value;
                float from = ls.time, to = ls.time + dt;
                ls.time = to;
                ls.fade -= dt;
                var clip = clipOf(ls);
                if (clip == null || to <= from || GetLayerWeight(kv.Key) <= 0f) continue;
                foreach (var e in clip.eventsView)
                {
                    if (e.time >= from && e.time < to) fire(e);
                    if (!isActiveAndEnabled || !ReferenceEquals(layers_.GetValueOrDefault(kv.Key), ls)) break;
                }
            }
            if (isActiveAndEnabled) RenderMessages.Send(gameObject, "OnAnimatorMove", true);
        }

        void fire(AnimationEvent e)
        {
            int n = RenderMessages.Send(gameObject, e.functionName, false, p => eventArgs(p, e));
            if (n == 0) Debug.LogError($"'{name}' AnimationEvent '{e.functionName}' has no receiver! Are you missing a component?");
        }

        static object[] eventArgs(ParameterInfo[] p, AnimationEvent e)
        {
            if (p.Length == 0) return Array.Empty<object>();
            if (p.Length > 1) return null;
            var t = p[0].ParameterType;
            if (t == typeof(string)) return new object[] { e.stringParameter };
            if (t == typeof(int)) return new object[] { e.intParameter };
            if (t == typeof(float)) return new object[] { e.floatParameter };
            if (t == typeof(AnimationEvent)) return new object[] { e };
            if (typeof(Object).IsAssignableFrom(t) && (e.objectReferenceParameter == null || t.IsInstanceOfType(e.objectReferenceParameter)))
                return new object[] { e.objectReferenceParameter };
            return null;
        }

        static void updateAll()
        {
            foreach (var a in Object.FindObjectsOfType<Animator>())
            {
                if (a.enabled && a.runtimeAnimatorController != null) a.step(Time.deltaTime * a.speed);
            }
        }

        /// <summary>The engine's name hash (CRC-32 of the UTF-8 text).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            return (int)~crc;
        }
    }
}
