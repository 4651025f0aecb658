// Stand-in for the engine's player loop, Time, coroutines and yield instructions (plain .NET, no engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum EnginePhase { Initialization, EarlyUpdate, FixedUpdate, PreUpdate, Update, PreLateUpdate, LateUpdate, PostLateUpdate, EndOfFrame }

    /// <summary>The player loop; the host calls RunFrame once per frame (1/60 s of unscaled time).</summary>
    public static class EngineLoop
    {
        /// <summary>Raised at each point of the frame, for the stand-ins (physics, UniTask, animation...).</summary>
        internal static event Action<EnginePhase> Phase;
        /// <summary>Whether the FixedUpdate raise being handled is a real fixed step (false: a frame without one).</summary>
        internal static bool RanFixedStep;

        internal static readonly List<Component> ticking_ = new();
        internal static readonly List<Component> starting_ = new();
        internal static readonly List<Coroutine> coroutines_ = new();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes_ = new();
        internal static readonly List<Object> pendingDestroys_ = new();
        internal static readonly List<(Object obj, float time)> timedDestroys_ = new();

        private const int AtUpdate = 0, AtFixed = 1, AtEndOfFrame = 2;

        public static void RunFrame()
        {
            Time.beginFrame();
            SceneManager.runPending();
            raise(EnginePhase.Initialization);
            raise(EnginePhase.EarlyUpdate);
            runStarts();
            bool stepped = false;
            while (Time.nextFixedStep())
            {
                stepped = true;
                RanFixedStep = true;
                Time.inFixedStep_ = true;
                tick(m => m.FixedUpdate);
                raise(EnginePhase.FixedUpdate);
                runCoroutines(AtFixed);
                Time.inFixedStep_ = false;
            }
            if (!stepped)
            {
                RanFixedStep = false;
                raise(EnginePhase.FixedUpdate);
            }
            raise(EnginePhase.PreUpdate);
            tick(m => m.Update);
            runInvokes();
            runCoroutines(AtUpdate);
            raise(EnginePhase.Update);
            raise(EnginePhase.PreLateUpdate);
            tick(m => m.LateUpdate);
            raise(EnginePhase.LateUpdate);
            raise(EnginePhase.PostLateUpdate);
            runCoroutines(AtEndOfFrame);
            raise(EnginePhase.EndOfFrame);
            runDestroys();
            Input.endFrame();
        }

        private static void raise(EnginePhase phase)
        {
            var handlers = Phase;
            if (handlers == null) return;
            foreach (Action<EnginePhase> h in handlers.GetInvocationList())
            {
                try { h(phase); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Keeps the ticked components ordered by [DefaultExecutionOrder], stable for equal orders.</summary>
        internal static void addTicking(Component c)
        {
            int i = ticking_.Count;
            while (i > 0 && ticking_[i - 1].messages_.Order > c.messages_.Order) i--;
            ticking_.Insert(i, c);
        }

        private static bool runs(Component c) => c is Behaviour b ? b.enabledCalled_ : c.gameObject_ != null && c.gameObject_.IsLiveActive;

        /// <summary>Start of every awakened component before its first Update; a disabled one waits until enabled.</summary>
        private static void runStarts()
        {
            bool ran = true;
            while (ran && starting_.Count > 0)
            {
                ran = false;
                var batch = starting_.ToArray();
                starting_.Clear();
                foreach (var c in batch)
                {
                    if (c.IsDestroyed || c.started_) continue;
                    if (!runs(c))
                    {
                        starting_.Add(c);
                        continue;
                    }
                    c.started_ = true;
                    ran = true;
                    var result = Lifecycle.Call(c, c.messages_.Start);
                    if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
            }
        }

        private static void tick(Func<Lifecycle.Messages, MethodInfo> pick)
        {
            foreach (var c in ticking_.ToArray())
            {
                if (!c.IsDestroyed && c.started_ && runs(c)) Lifecycle.Call(c, pick(c.messages_));
            }
        }

        private static void runInvokes()
        {
            if (invokes_.Count == 0) return;
            var due = invokes_.FindAll(i => Time.time >= i.time);
            invokes_.RemoveAll(i => Time.time >= i.time);
            foreach (var (owner, method, _) in due)
            {
                if (owner.IsDestroyed) continue;
                var m = Lifecycle.noArgs(owner.GetType(), method);
                if (m == null) Debug.LogError($"Trying to Invoke method: {owner.GetType().Name}.{method} couldn't be called.");
                else Lifecycle.Call(owner, m);
            }
        }

        /// <summary>Resumes a coroutine until its next yield; nested enumerators run inside it.</summary>
        internal static void step(Coroutine co)
        {
            while (!co.done_)
            {
                if (co.owner_.IsDestroyed || !co.owner_.gameObject_.activeInHierarchy)
                {
                    co.done_ = true;
                    return;
                }
                var top = co.stack_.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done_ = true;
                    return;
                }
                if (!moved)
                {
                    co.stack_.Pop();
                    if (co.stack_.Count == 0) co.done_ = true;
                    continue;
                }
                var yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack_.Push(nested);
                    continue;
                }
                co.wait_ = yielded;
                co.waitFrame_ = Time.frameCount;
                if (yielded is WaitForSeconds w) co.resumeAt_ = Time.time + w.seconds_;
                return;
            }
        }

        private static bool ready(Coroutine co, int point)
        {
            if (co.wait_ is WaitForEndOfFrame) return point == AtEndOfFrame;
            if (co.wait_ is WaitForFixedUpdate) return point == AtFixed;
            if (point != AtUpdate || Time.frameCount <= co.waitFrame_) return false;
            return co.wait_ switch
            {
                WaitForSeconds => Time.time >= co.resumeAt_,
                Coroutine other => other.done_,
                AsyncOperation op => op.isDone,
                _ => true,
            };
        }

        private static void runCoroutines(int point)
        {
            if (coroutines_.Count == 0) return;
            foreach (var co in coroutines_.ToArray())
            {
                if (!co.done_ && (co.owner_.IsDestroyed || !co.owner_.gameObject_.activeInHierarchy)) co.done_ = true;
                if (!co.done_ && ready(co, point)) step(co);
            }
            coroutines_.RemoveAll(c => c.done_);
        }

        private static void runDestroys()
        {
            for (int i = timedDestroys_.Count - 1; i >= 0; i--)
            {
                if (Time.time < timedDestroys_[i].time) continue;
                Object.Destroy(timedDestroys_[i].obj);
                timedDestroys_.RemoveAt(i);
            }
            while (pendingDestroys_.Count > 0)
            {
                var batch = pendingDestroys_.ToArray();
                pendingDestroys_.Clear();
                foreach (var o in batch) Lifecycle.DestroyNow(o);
            }
            GameObject.All.RemoveAll(g => g.IsDestroyed);
            ticking_.RemoveAll(c => c.IsDestroyed);
            starting_.RemoveAll(c => c.IsDestroyed);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every RunFrame advances the clocks by exactly this amount, unlike Unity, where
        /// unscaledDeltaTime is the measured real time of the frame.
        /// </summary>
        private const float FrameStep = 1f / 60f;
        private static double time_, unscaledTime_, fixedTime_, accumulator_;
        private static float deltaTime_;
        internal static bool inFixedStep_;

        /// <summary>Scaled time at the start of this frame (the fixed step's time inside a fixed step).</summary>
        public static float time => (float)(inFixedStep_ ? fixedTime_ : time_);
        public static float unscaledTime => (float)unscaledTime_;
        public static float deltaTime => inFixedStep_ ? fixedDeltaTime : deltaTime_;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// The default here is 1/60 s, unlike Unity's default fixed timestep of 0.02 s. So at
        /// timeScale 1 each frame adds 1/60 to the accumulator, and nextFixedStep runs exactly one
        /// fixed step per frame (the 1e-6 tolerance absorbs rounding).
        /// </summary>
        public static float fixedDeltaTime { get; set; } = FrameStep;
        public static float fixedTime => (float)fixedTime_;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>The simulated clock (frames x 1/60 s), so runs are repeatable.</summary>
        public static float realtimeSinceStartup => (float)unscaledTime_;

        internal static void beginFrame()
        {
            frameCount++;
            unscaledDeltaTime = FrameStep;
            deltaTime_ = FrameStep * Math.Max(0f, timeScale);
            unscaledTime_ += FrameStep;
            time_ += deltaTime_;
            accumulator_ += deltaTime_;
        }

        internal static bool nextFixedStep()
        {
            if (fixedDeltaTime <= 0f || accumulator_ + 1e-6 < fixedDeltaTime) return false;
            accumulator_ -= fixedDeltaTime;
            fixedTime_ += fixedDeltaTime;
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner_;
        internal readonly IEnumerator routine_;
        internal readonly Stack<IEnumerator> stack_ = new();
        internal object wait_;
        internal int waitFrame_;
        internal float resumeAt_;
        internal bool done_;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            owner_ = owner;
            routine_ = routine;
            stack_.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds_;
        public WaitForSeconds(float seconds) { seconds_ = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A yield that is polled once a frame (after Update) until keepWaiting turns false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate_;
        public WaitUntil(Func<bool> predicate) { predicate_ = predicate; }
        public override bool keepWaiting => !predicate_();
    }

    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completed_;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Raised when the operation completes; a handler added afterwards runs at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value?.Invoke(this); else completed_ += value; }
            remove => completed_ -= value;
        }

        internal void SetDone()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
            var handlers = completed_;
            completed_ = null;
            handlers?.Invoke(this);
        }
    }
}
