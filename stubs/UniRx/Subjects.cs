// Stand-in for UniRx's Unit, Subject, ReactiveProperty and disposables, carried by System.Reactive (plain .NET, no engine).
using System;
using System.Collections.Generic;
using RxDisposable = System.Reactive.Disposables.Disposable;
using RxCompositeDisposable = System.Reactive.Disposables.CompositeDisposable;

namespace UniRx
{
    /// <summary>The value of a signal that carries no data.</summary>
    [Serializable]
    public readonly struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default;
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
        public static bool operator ==(Unit first, Unit second) => true;
        public static bool operator !=(Unit first, Unit second) => false;
    }

    /// <summary>
    /// Pushes each value synchronously to the observers subscribed at that moment; no replay.
    /// A handler's exception propagates to the caller of OnNext and the handler stays subscribed.
    /// </summary>
    public class Subject<T> : IObservable<T>, IObserver<T>, IDisposable
    {
        private readonly System.Reactive.Subjects.Subject<T> inner_ = new System.Reactive.Subjects.Subject<T>();

        public bool HasObservers => inner_.HasObservers;
        public void OnNext(T value) => inner_.OnNext(value);
        public void OnError(Exception error) => inner_.OnError(error);
        public void OnCompleted() => inner_.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner_.Subscribe(observer);
        public void Dispose() => inner_.Dispose();
    }

    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
        bool HasValue { get; }
    }

    /// <summary>
    /// A value that pushes itself to each new subscriber, then every change (equal values are not
    /// pushed again).
    /// </summary>
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        private readonly System.Reactive.Subjects.BehaviorSubject<T> subject_;

        public ReactiveProperty() : this(default) { }

        public ReactiveProperty(T initialValue)
        {
            subject_ = new System.Reactive.Subjects.BehaviorSubject<T>(initialValue);
        }

        public T Value {
            get => subject_.Value;
            set {
                if (!EqualityComparer<T>.Default.Equals(subject_.Value, value)) subject_.OnNext(value);
            }
        }

        public bool HasValue => true;
        public IDisposable Subscribe(IObserver<T> observer) => subject_.Subscribe(observer);
        public void Dispose() => subject_.Dispose();
        public override string ToString() => Value?.ToString() ?? "null";
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = RxDisposable.Empty;
        public static IDisposable Create(Action disposeAction) => RxDisposable.Create(disposeAction);
    }

    /// <summary>Disposes every added disposable at once; one added after that is disposed at once.</summary>
    public sealed class CompositeDisposable : IDisposable
    {
        private readonly RxCompositeDisposable inner_ = new RxCompositeDisposable();

        public int Count => inner_.Count;
        public bool IsDisposed => inner_.IsDisposed;
        public void Add(IDisposable item) => inner_.Add(item);
        public bool Remove(IDisposable item) => inner_.Remove(item);
        public void Clear() => inner_.Clear();
        public void Dispose() => inner_.Dispose();
    }
}
