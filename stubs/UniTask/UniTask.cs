// Stand-in for Cysharp UniTask's UniTask, UniTask<T>, UniTaskVoid and their static factories (plain .NET, no engine).
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// An awaitable operation; `default` is an already succeeded one. Awaiting a finished task
    /// continues synchronously; a fault or cancellation is rethrown to the awaiter.
    /// </summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        private readonly UniTaskPromise promise_;

        internal UniTask(UniTaskPromise promise)
        {
            promise_ = promise;
        }

        public UniTaskStatus Status => promise_?.Status ?? UniTaskStatus.Succeeded;
        public Awaiter GetAwaiter() => new Awaiter(promise_);

        /// <summary>Lets the task run on unobserved; a fault is logged, a cancellation is not.</summary>
        public void Forget() => promise_?.Forget();

        public UniTask ContinueWith(Action continuationFunction) => continueWith(this, continuationFunction);

        private static async UniTask continueWith(UniTask task, Action continuation)
        {
            await task;
            continuation();
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTaskPromise promise_;
            internal Awaiter(UniTaskPromise promise) { promise_ = promise; }
            public bool IsCompleted => promise_ == null || promise_.Status != UniTaskStatus.Pending;
            public void GetResult() => promise_?.ThrowIfFailed();

            public void OnCompleted(Action continuation)
            {
                if (promise_ == null) continuation();
                else promise_.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        private readonly UniTaskPromise<T> promise_;
        private readonly T result_;

        internal UniTask(UniTaskPromise<T> promise)
        {
            promise_ = promise;
            result_ = default;
        }

        public UniTask(T result)
        {
            promise_ = null;
            result_ = result;
        }

        public UniTaskStatus Status => promise_?.Status ?? UniTaskStatus.Succeeded;
        public Awaiter GetAwaiter() => new Awaiter(this);
        public void Forget() => promise_?.Forget();

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTask<T> task_;
            internal Awaiter(UniTask<T> task) { task_ = task; }
            public bool IsCompleted => task_.Status != UniTaskStatus.Pending;

            public T GetResult()
            {
                if (task_.promise_ == null) return task_.result_;
                task_.promise_.ThrowIfFailed();
                return task_.promise_.Result;
            }

            public void OnCompleted(Action continuation)
            {
                if (task_.promise_ == null) continuation();
                else task_.promise_.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
    }

    /// <summary>Return type of fire-and-forget async methods; their faults are logged by the builder.</summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        public void Forget() { }
    }

    public readonly partial struct UniTask
    {
        public static readonly UniTask CompletedTask = default;

        public static UniTask<T> FromResult<T>(T value) => new UniTask<T>(value);

        public static UniTask FromCanceled(CancellationToken cancellationToken = default)
        {
            var promise = new UniTaskPromise();
            promise.TrySetCanceled(cancellationToken);
            return new UniTask(promise);
        }

        /// <summary>Waits in scaled (or unscaled) game time, checked at each run of the timing.</summary>
        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            float seconds = millisecondsDelay / 1000f;
            float start = ignoreTimeScale ? Time.unscaledTime : Time.time;
            return poll((int)delayTiming, cancellationToken,
                () => (ignoreTimeScale ? Time.unscaledTime : Time.time) - start >= seconds);
        }

        /// <summary>
        /// Counts runs of the timing after the current frame; 0 ends at the next run (like Yield).
        /// </summary>
        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            int initialFrame = Time.frameCount;
            int counted = 0;
            return poll((int)delayTiming, cancellationToken, () => {
                if (delayFrameCount <= 0) return true;
                if (counted == 0 && Time.frameCount == initialFrame) return false;
                return ++counted >= delayFrameCount;
            });
        }

        /// <summary>Ends at the next run of the timing (possibly later in this same frame).</summary>
        public static UniTask Yield(PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            poll((int)timing, cancellationToken, () => true);

        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default) =>
            poll((int)timing, cancellationToken, predicate);

        /// <summary>Ends after the next fixed step's FixedUpdate phase.</summary>
        public static UniTask WaitForFixedUpdate(CancellationToken cancellationToken = default) =>
            Yield(PlayerLoopTiming.LastFixedUpdate, cancellationToken);

        /// <summary>Ends at the end of the current frame, after rendering would have happened.</summary>
        public static UniTask WaitForEndOfFrame(CancellationToken cancellationToken = default) =>
            poll(PlayerLoopRunner.EndOfFrame, cancellationToken, () => true);

        /// <summary>
        /// A task that completes at the first run of the slot where `done` is true; cancellation is
        /// seen at once if already requested, else at the next run.
        /// </summary>
        internal static UniTask poll(int slot, CancellationToken cancellationToken, Func<bool> done)
        {
            if (cancellationToken.IsCancellationRequested) return FromCanceled(cancellationToken);
            var promise = new UniTaskPromise();
            PlayerLoopRunner.Add(slot, () => {
                if (cancellationToken.IsCancellationRequested) {
                    promise.TrySetCanceled(cancellationToken);
                    return false;
                }
                try {
                    if (!done()) return true;
                }
                catch (Exception e) {
                    promise.TrySetException(e);
                    return false;
                }
                promise.TrySetResult();
                return false;
            });
            return new UniTask(promise);
        }
    }
}
