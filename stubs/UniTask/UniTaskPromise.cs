// Stand-in for Cysharp UniTask's completion core and async method builders (plain .NET, no engine).
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum UniTaskStatus { Pending = 0, Succeeded = 1, Faulted = 2, Canceled = 3 }

    /// <summary>
    /// The state of one running operation; continuations run synchronously when it completes.
    /// </summary>
    internal class UniTaskPromise
    {
        private ExceptionDispatchInfo error_;
        private Action continuation_;

        internal UniTaskStatus Status { get; private set; }

        internal bool TrySetResult() => complete(UniTaskStatus.Succeeded, null);

        internal bool TrySetException(Exception e) =>
            complete(e is OperationCanceledException ? UniTaskStatus.Canceled : UniTaskStatus.Faulted,
                ExceptionDispatchInfo.Capture(e));

        internal bool TrySetCanceled(CancellationToken cancellationToken = default) =>
            complete(UniTaskStatus.Canceled, ExceptionDispatchInfo.Capture(new OperationCanceledException(cancellationToken)));

        private bool complete(UniTaskStatus status, ExceptionDispatchInfo error)
        {
            if (Status != UniTaskStatus.Pending) return false;
            Status = status;
            error_ = error;
            var continuation = continuation_;
            continuation_ = null;
            continuation?.Invoke();
            return true;
        }

        internal void OnCompleted(Action continuation)
        {
            // Several continuations can wait on one promise here, so a task may be awaited more
            // than once, while UniTask allows a task to be awaited only once.
            if (Status != UniTaskStatus.Pending) continuation();
            else continuation_ += continuation;
        }

        /// <summary>Rethrows the fault or the cancellation, keeping the original stack.</summary>
        internal void ThrowIfFailed() => error_?.Throw();

        /// <summary>Logs a fault once the operation ends; a cancellation stays silent.</summary>
        internal void Forget() => OnCompleted(() =>
        {
            if (Status == UniTaskStatus.Faulted) Debug.LogException(error_.SourceException);
        });
    }

    internal sealed class UniTaskPromise<T> : UniTaskPromise
    {
        internal T Result;

        internal bool TrySetResult(T result)
        {
            if (Status != UniTaskStatus.Pending) return false;
            Result = result;
            return TrySetResult();
        }
    }

    internal static class BuilderUtil
    {
        /// <summary>Boxes the state machine at its first real await and keeps its MoveNext.</summary>
        internal static Action MoveNext<TStateMachine>(ref Action moveNext, ref TStateMachine stateMachine)
            where TStateMachine : IAsyncStateMachine
        {
            if (moveNext == null) {
                IAsyncStateMachine boxed = stateMachine;
                moveNext = boxed.MoveNext;
            }
            return moveNext;
        }
    }

    /// <summary>
    /// This builder is a class, so every call allocates it and its promise even when the method
    /// finishes without suspending, unlike UniTask's struct builder.
    /// </summary>
    public sealed class AsyncUniTaskMethodBuilder
    {
        private readonly UniTaskPromise promise_ = new UniTaskPromise();
        private Action moveNext_;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder();
        public UniTask Task => new UniTask(promise_);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() => promise_.TrySetResult();
        public void SetException(Exception exception) => promise_.TrySetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted(BuilderUtil.MoveNext(ref moveNext_, ref stateMachine));

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.UnsafeOnCompleted(BuilderUtil.MoveNext(ref moveNext_, ref stateMachine));
    }

    public sealed class AsyncUniTaskMethodBuilder<T>
    {
        private readonly UniTaskPromise<T> promise_ = new UniTaskPromise<T>();
        private Action moveNext_;

        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T>();
        public UniTask<T> Task => new UniTask<T>(promise_);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult(T result) => promise_.TrySetResult(result);
        public void SetException(Exception exception) => promise_.TrySetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted(BuilderUtil.MoveNext(ref moveNext_, ref stateMachine));

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.UnsafeOnCompleted(BuilderUtil.MoveNext(ref moveNext_, ref stateMachine));
    }

    /// <summary>
    /// Builder of `async UniTaskVoid`: nobody awaits it, so a fault is logged; a cancellation is not.
    /// </summary>
    public sealed class AsyncUniTaskVoidMethodBuilder
    {
        private Action moveNext_;

        public static AsyncUniTaskVoidMethodBuilder Create() => new AsyncUniTaskVoidMethodBuilder();
        public UniTaskVoid Task => default;
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() { }

        public void SetException(Exception exception)
        {
            if (!(exception is OperationCanceledException)) Debug.LogException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted(BuilderUtil.MoveNext(ref moveNext_, ref stateMachine));

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.UnsafeOnCompleted(BuilderUtil.MoveNext(ref moveNext_, ref stateMachine));
    }
}
