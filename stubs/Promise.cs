// REPLACEMENT for the RSG promise library (not its code): the promise RestClient returns, with the
// Then and Catch that the scripts chain. An exception thrown in a Then callback rejects the promise
// it returns, so a Catch after it sees it.
using System;
using System.Collections.Generic;

namespace RSG
{
    public interface IPromise
    {
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
    }

    public class Promise<T> : IPromise<T>
    {
        private readonly List<Action> handlers = new List<Action>();
        private bool settled;
        private T value;
        private Exception error;

        public void Resolve(T result) => Settle(result, null);
        public void Reject(Exception exception) => Settle(default, exception);

        private void Settle(T result, Exception exception)
        {
            // A second Resolve or Reject is ignored here, unlike the RSG library, which throws a
            // PromiseStateException when a settled promise is settled again.
            if (settled) return;
            settled = true;
            value = result;
            error = exception;
            foreach (var handler in handlers) handler();
            handlers.Clear();
        }

        internal Exception Error => error;

        internal void OnSettled(Action handler)
        {
            if (settled) handler();
            else handlers.Add(handler);
        }

        public IPromise Then(Action<T> onResolved)
        {
            var next = new Promise();
            OnSettled(() =>
            {
                if (error != null) { next.Reject(error); return; }
                try { onResolved(value); next.Resolve(); }
                catch (Exception e) { next.Reject(e); }
            });
            return next;
        }
    }

    public class Promise : IPromise
    {
        private readonly Promise<object> inner = new Promise<object>();

        public void Resolve() => inner.Resolve(null);
        public void Reject(Exception exception) => inner.Reject(exception);

        public IPromise Catch(Action<Exception> onRejected)
        {
            var next = new Promise();
            inner.OnSettled(() =>
            {
                if (inner.Error == null) { next.Resolve(); return; }
                try { onRejected(inner.Error); next.Resolve(); }
                catch (Exception e) { next.Reject(e); }
            });
            return next;
        }
    }
}
