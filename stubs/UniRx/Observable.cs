// Stand-in for UniRx's operators on System.IObservable<T>, Subscribe overloads and AddTo (plain .NET, no engine).
using System;
using System.Runtime.ExceptionServices;
using Cysharp.Threading.Tasks;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            new AnonymousObservable<T>(observer => source.Subscribe(new AnonymousObserver<T>(
                value => { if (predicate(value)) observer.OnNext(value); }, observer.OnError, observer.OnCompleted)));

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) =>
            new AnonymousObservable<TR>(observer => source.Subscribe(new AnonymousObserver<T>(
                value => observer.OnNext(selector(value)), observer.OnError, observer.OnCompleted)));

        /// <summary>Hides the source's identity (a Subject can no longer be cast back and pushed to).</summary>
        public static IObservable<T> AsObservable<T>(this IObservable<T> source) =>
            new AnonymousObservable<T>(observer => source.Subscribe(observer));

        /// <summary>
        /// Emits the latest value once `frameCount` Update runs have passed with no newer value;
        /// 0 emits at the next Update run, so of several values in one frame only the last goes on.
        /// </summary>
        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount) =>
            new AnonymousObservable<T>(observer => {
                int latestId = 0;
                bool disposed = false;
                var subscription = source.Subscribe(new AnonymousObserver<T>(value => {
                    int id = ++latestId;
                    int passed = 0;
                    PlayerLoopRunner.Add((int)PlayerLoopTiming.Update, () => {
                        if (disposed || id != latestId) return false;
                        if (passed++ < frameCount) return true;
                        observer.OnNext(value);
                        return false;
                    });
                }, observer.OnError, observer.OnCompleted));
                return Disposable.Create(() => {
                    disposed = true;
                    subscription.Dispose();
                });
            });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(new AnonymousObserver<T>(onNext, null, null));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            source.Subscribe(new AnonymousObserver<T>(onNext, onError, null));

        /// <summary>Runs the async handler for each value without waiting for it; a fault is logged.</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Func<T, UniTask> onNext) =>
            source.Subscribe(new AnonymousObserver<T>(value => onNext(value).Forget(), null, null));
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes when the object is destroyed; at once if it already is.</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            gameObject.OnDestroyAsObservable().Subscribe(_ => disposable.Dispose());
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null) {
                disposable.Dispose();
                return disposable;
            }
            return disposable.AddTo(gameObjectComponent.gameObject);
        }

        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe_;
        internal AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { subscribe_ = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe_(observer);
    }

    /// <summary>
    /// An observer from delegates; stops after OnError or OnCompleted. With no error handler an
    /// error is rethrown, as UniRx does.
    /// </summary>
    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext_;
        private readonly Action<Exception> onError_;
        private readonly Action onCompleted_;
        private bool stopped_;

        internal AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            onNext_ = onNext;
            onError_ = onError;
            onCompleted_ = onCompleted;
        }

        public void OnNext(T value)
        {
            if (!stopped_) onNext_(value);
        }

        public void OnError(Exception error)
        {
            if (stopped_) return;
            stopped_ = true;
            if (onError_ == null) ExceptionDispatchInfo.Capture(error).Throw();
            onError_(error);
        }

        public void OnCompleted()
        {
            if (stopped_) return;
            stopped_ = true;
            onCompleted_?.Invoke();
        }
    }
}

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        /// <summary>Signals once when the object is really destroyed (at subscription if it already is).</summary>
        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) {
                return new AnonymousObservable<Unit>(observer => {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    return Disposable.Empty;
                });
            }
            var subject = new Subject<Unit>();
            gameObject.Destroyed += () => {
                subject.OnNext(Unit.Default);
                subject.OnCompleted();
            };
            return subject;
        }
    }
}
