// Stand-in for the RSG C# promises library (namespace RSG), plain .NET; handlers run synchronously.
using System;
using System.Collections.Generic;

namespace RSG
{
    public enum PromiseState { Pending, Rejected, Resolved }

    public class ExceptionEventArgs : EventArgs
    {
        internal ExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public interface IPromise
    {
        IPromise Then(System.Action onResolved, Action<Exception> onRejected = null);
        IPromise Catch(Action<Exception> onRejected);
        IPromise Finally(System.Action onComplete);
        void Done(System.Action onResolved, Action<Exception> onRejected);
        void Done(System.Action onResolved);
        void Done();
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved, Action<Exception> onRejected = null);
        IPromise<T> Catch(Action<Exception> onRejected);
        IPromise<T> Finally(System.Action onComplete);
        void Done(Action<T> onResolved, Action<Exception> onRejected);
        void Done(Action<T> onResolved);
        void Done();
    }

    /// <summary>State and waiting handlers shared by Promise and Promise&lt;T&gt;.</summary>
    sealed class PromiseCore<T>
    {
        public PromiseState State;
        T value_;
        Exception error_;
        List<System.Action> waiting_;

        public void Settle(PromiseState state, T value, Exception error)
        {
            // A second Resolve or Reject on a settled promise throws InvalidOperationException in
            // this stub, whereas RSG throws its own PromiseStateException.
            if (State != PromiseState.Pending)
                throw new InvalidOperationException("Attempt to settle a promise that is already in state: " + State);
            State = state;
            value_ = value;
            error_ = error;
            var waiting = waiting_;
            waiting_ = null;
            if (waiting != null) foreach (var run in waiting) run();
        }

        public void Subscribe(Action<T> onResolved, Action<Exception> onRejected)
        {
            if (State == PromiseState.Pending) (waiting_ ??= new List<System.Action>()).Add(() => Subscribe(onResolved, onRejected));
            else if (State == PromiseState.Resolved) onResolved(value_);
            else onRejected(error_);
        }
    }

    public class Promise : IPromise
    {
        /// <summary>Raised for a rejection or handler exception that reaches Done() unhandled.</summary>
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        readonly PromiseCore<bool> core_ = new PromiseCore<bool>();

        public void Resolve() => core_.Settle(PromiseState.Resolved, true, null);
        public void Reject(Exception ex) => core_.Settle(PromiseState.Rejected, false, ex ?? throw new ArgumentNullException(nameof(ex)));

        public static IPromise Resolved()
        {
            var p = new Promise();
            p.Resolve();
            return p;
        }

        public static IPromise Rejected(Exception ex)
        {
            var p = new Promise();
            p.Reject(ex);
            return p;
        }

        internal static void PropagateUnhandled(object sender, Exception ex)
        {
            UnhandledException?.Invoke(sender, new ExceptionEventArgs(ex));
        }

        /// <summary>Runs the handler; an exception it throws rejects <paramref name="next"/>, else it resolves.</summary>
        internal static void Chain(System.Action handler, Promise next)
        {
            try { handler(); }
            catch (Exception ex)
            {
                next.Reject(ex);
                return;
            }
            next.Resolve();
        }

        internal static void Guard(object sender, System.Action handler)
        {
            try { handler(); }
            catch (Exception ex) { PropagateUnhandled(sender, ex); }
        }

        public IPromise Then(System.Action onResolved, Action<Exception> onRejected = null)
        {
            var next = new Promise();
            core_.Subscribe(_ => Chain(() => onResolved?.Invoke(), next),
                ex => { if (onRejected == null) next.Reject(ex); else Chain(() => onRejected(ex), next); });
            return next;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var next = new Promise();
            core_.Subscribe(_ => next.Resolve(), ex => Chain(() => onRejected(ex), next));
            return next;
        }

        public IPromise Finally(System.Action onComplete)
        {
            var next = new Promise();
            core_.Subscribe(_ => Chain(onComplete, next), ex =>
            {
                try { onComplete(); }
                catch (Exception cbEx) { next.Reject(cbEx); return; }
                next.Reject(ex);
            });
            return next;
        }

        public void Done(System.Action onResolved, Action<Exception> onRejected)
        {
            core_.Subscribe(_ => Guard(this, () => onResolved?.Invoke()),
                ex => { if (onRejected == null) PropagateUnhandled(this, ex); else Guard(this, () => onRejected(ex)); });
        }

        public void Done(System.Action onResolved) => Done(onResolved, null);
        public void Done() => Done(null, null);
    }

    public class Promise<T> : IPromise<T>
    {
        readonly PromiseCore<T> core_ = new PromiseCore<T>();

        public void Resolve(T value) => core_.Settle(PromiseState.Resolved, value, null);
        public void Reject(Exception ex) => core_.Settle(PromiseState.Rejected, default, ex ?? throw new ArgumentNullException(nameof(ex)));

        public static IPromise<T> Resolved(T value)
        {
            var p = new Promise<T>();
            p.Resolve(value);
            return p;
        }

        public static IPromise<T> Rejected(Exception ex)
        {
            var p = new Promise<T>();
            p.Reject(ex);
            return p;
        }

        public IPromise Then(Action<T> onResolved, Action<Exception> onRejected = null)
        {
            var next = new Promise();
            core_.Subscribe(v => Promise.Chain(() => onResolved?.Invoke(v), next),
                ex => { if (onRejected == null) next.Reject(ex); else Promise.Chain(() => onRejected(ex), next); });
            return next;
        }

        public IPromise<T> Catch(Action<Exception> onRejected)
        {
            var next = new Promise<T>();
            core_.Subscribe(next.Resolve, ex =>
            {
                try { onRejected(ex); }
                catch (Exception cbEx) { next.Reject(cbEx); return; }
                next.Resolve(default);
            });
            return next;
        }

        public IPromise<T> Finally(System.Action onComplete)
        {
            var next = new Promise<T>();
            core_.Subscribe(v =>
            {
                try { onComplete(); }
                catch (Exception cbEx) { next.Reject(cbEx); return; }
                next.Resolve(v);
            }, ex =>
            {
                try { onComplete(); }
                catch (Exception cbEx) { next.Reject(cbEx); return; }
                next.Reject(ex);
            });
            return next;
        }

        public void Done(Action<T> onResolved, Action<Exception> onRejected)
        {
            core_.Subscribe(v => Promise.Guard(this, () => onResolved?.Invoke(v)),
                ex => { if (onRejected == null) Promise.PropagateUnhandled(this, ex); else Promise.Guard(this, () => onRejected(ex)); });
        }

        public void Done(Action<T> onResolved) => Done(onResolved, null);
        public void Done() => Done(null, null);
    }
}
