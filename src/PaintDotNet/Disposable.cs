/*
 * Gives classes a dispose pattern in which Dispose(bool) runs at most once: from Dispose() with
 * true, or from the finalizer with false, decided by an atomic flag. It also builds small
 * IDisposable values: a shared no-op, one that runs an action, and one that disposes two others in
 * order. Those helper disposables also take their state with Interlocked.Exchange, so repeated or
 * racing Dispose calls do the work once.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace PaintDotNet
{
    /// <summary>
    /// Base of the disposable classes: Dispose(bool) runs once, from Dispose() or else from the
    /// finalizer. Also makes disposables from actions.
    /// </summary>
    public abstract class Disposable
        : IDisposable,
          IIsDisposed
    {
        /// <summary>
        /// 0 while live, 1 once disposal has started. It is changed only by Interlocked.Exchange,
        /// so exactly one of Dispose() and the finalizer sees 0 and calls Dispose(bool).
        /// </summary>
        private int isDisposed;

        protected Disposable()
        {
        }

        /// <summary>
        /// Runs only if Dispose() never got to SuppressFinalize; disposing is false here, so
        /// overrides must not touch other managed objects.
        /// </summary>
        ~Disposable()
        {
            if (Interlocked.Exchange(ref this.isDisposed, 1) == 0)
            {
                Dispose(false);
            }
        }

        public bool IsDisposed => Volatile.Read(ref this.isDisposed) != 0;

        public void Dispose()
        {
            if (Interlocked.Exchange(ref this.isDisposed, 1) == 0)
            {
                try
                {
                    Dispose(true);
                }
                finally
                {
                    // Sits in finally so the finalizer is suppressed even if Dispose(true) throws.
                    // The flag is already 1, so a later Dispose() call will not retry the cleanup.
                    GC.SuppressFinalize(this);
                }
            }
        }

        /// <summary>
        /// Override point for cleanup; it is called once at most, and the base does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Reads the flag through IsDisposed, so it also throws once disposal has started, not only
        /// after it has finished.
        /// </summary>
        protected void VerifyNotDisposed()
        {
            if (this.IsDisposed)
            {
                ExceptionUtil.ThrowObjectDisposedException(this);
            }
        }

        /// <summary>
        /// A shared disposable whose Dispose does nothing.
        /// </summary>
        public static IDisposable NoOp { get; } = new NoOpDisposable();

        /// <summary>
        /// Runs the action on the first Dispose only.
        /// </summary>
        public static IDisposable FromAction(Action action)
        {
            // Strategy CallActionOnlyOnDispose: the constructor suppresses the finalizer, so if
            // the value is never disposed the action simply never runs.
            return new ActionDisposable(null, action, DisposableActionCompletionStrategy.CallActionOnlyOnDispose);
        }

        internal static IDisposable FromAction(Action action, DisposableActionCompletionStrategy completionStrategy)
        {
            return new ActionDisposable(null, action, completionStrategy);
        }

        /// <summary>
        /// Runs the action on the first Dispose only; the name identifies the disposable when it is
        /// collected without being disposed, which is reported as an error when
        /// <paramref name="errorIfFinalized"/> is true.
        /// </summary>
        public static IDisposable FromAction(string name, Action action, bool errorIfFinalized)
        {
            return new ActionDisposable(
                name,
                action,
                errorIfFinalized
                    ? DisposableActionCompletionStrategy.CallActionOnDisposeOrErrorIfFinalized
                    : DisposableActionCompletionStrategy.CallActionOnlyOnDispose);
        }

        /// <summary>
        /// One disposable for two: either may be null. With <paramref name="disposeSecondFirst"/>
        /// the second is disposed before the first, as nested scopes unwind.
        /// </summary>
        public static IDisposable Combine(IDisposable? first, IDisposable? second, bool disposeSecondFirst)
        {
            // Null inputs collapse without allocating: (null, null) gives NoOp, (null, b) gives b
            // and (a, null) gives a, so the order flag matters only when both are present.
            if (first is null)
            {
                return second ?? NoOp;
            }

            if (second is null)
            {
                return first;
            }

            // The order is fixed here by which argument goes into the first slot. For example,
            // (outer, inner, true) disposes inner and then outer.
            return disposeSecondFirst
                ? new CombinedDisposable(second, first)
                : new CombinedDisposable(first, second);
        }

        private sealed class NoOpDisposable
            : IDisposable
        {
            public void Dispose()
            {
            }
        }

        private sealed class CombinedDisposable
            : IDisposable
        {
            private IDisposable? first;
            private IDisposable? second;

            public CombinedDisposable(IDisposable first, IDisposable second)
            {
                this.first = first;
                this.second = second;
            }

            public void Dispose()
            {
                // Each exchange takes ownership of one slot, so a second Dispose call finds both
                // null and does nothing.
                IDisposable? first = Interlocked.Exchange(ref this.first, null);
                IDisposable? second = Interlocked.Exchange(ref this.second, null);
                // The finally makes sure the second object is disposed even if disposing the first
                // throws; that exception still propagates afterwards.
                try
                {
                    first?.Dispose();
                }
                finally
                {
                    second?.Dispose();
                }
            }
        }

        private sealed class ActionDisposable
            : IDisposable
        {
            private readonly string? name;
            private readonly DisposableActionCompletionStrategy completionStrategy;
            private Action? action;

            public ActionDisposable(string? name, Action action, DisposableActionCompletionStrategy completionStrategy)
            {
                ArgumentNullException.ThrowIfNull(action);
                this.name = name;
                this.action = action;
                this.completionStrategy = completionStrategy;
                // Only the strategies that act on finalization keep the finalizer, which avoids
                // finalizer cost for plain action disposables.
                if (completionStrategy == DisposableActionCompletionStrategy.CallActionOnlyOnDispose)
                {
                    GC.SuppressFinalize(this);
                }
            }

            ~ActionDisposable()
            {
                // Taking the action atomically means the finalizer does nothing if Dispose already
                // ran.
                Action? action = Interlocked.Exchange(ref this.action, null);
                if (action is null)
                {
                    return;
                }

                // CallActionOnlyOnDispose has no case because its finalizer was suppressed in the
                // constructor. Debug.Fail has effect only in debug builds.
                switch (this.completionStrategy)
                {
                    case DisposableActionCompletionStrategy.CallActionOnDisposeOrFinalizer:
                        action();
                        break;

                    case DisposableActionCompletionStrategy.CallActionOnDisposeOrErrorIfFinalized:
                        Debug.Fail($"{this.name ?? nameof(ActionDisposable)} was finalized without being disposed");
                        break;
                }
            }

            public void Dispose()
            {
                // The action is cleared before it runs, so it runs once even if it throws or
                // Dispose is called again from inside it.
                Action? action = Interlocked.Exchange(ref this.action, null);
                if (action is not null)
                {
                    GC.SuppressFinalize(this);
                    action();
                }
            }
        }
    }
}
