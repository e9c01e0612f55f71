/*
 * A one-shot result holder. SetResult accepts the first non-null result and then runs every
 * handler queued before it. Receive either queues a handler or, if a result is already present,
 * runs it at once. The result and the pending list are shared state guarded by sync. Each handler
 * is paired with a fresh source, which is completed with the Result that Func.Try gives from
 * running that handler, so callers can chain on it.
 */
using PaintDotNet.Collections;
using PaintDotNet.Concurrency;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Internal
{
    internal class AsyncSource<T>
        : IAsyncSource<T>
    {
        private readonly object sync = new object();
        private List<Pair<Action<Result<T>>, IAsyncSource>> handlers;
        private Result<T> result;

        public bool SetResult(Result<T> result)
        {
            // Null cannot be stored, because a null result is what marks the source as not yet
            // completed.
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }

            // A lock-free early exit for the already-completed case. The repeat test under the
            // lock decides the winner when two callers race.
            if (this.result != null)
            {
                return false;
            }

            List<Pair<Action<Result<T>>, IAsyncSource>> handlers;

            lock (this.sync)
            {
                if (this.result != null)
                {
                    return false;
                }
                else
                {
                    this.result = result;
                    // The queued list is taken and cleared inside the lock. Any Receive after this
                    // point sees a non-null result and runs immediately, so a handler is never
                    // both queued and run directly.
                    handlers = this.handlers;
                    this.handlers = null;
                }
            }

            // Queued handlers run outside the lock, in the order they were added. Each one's
            // paired source is completed with that handler's outcome.
            if (handlers != null)
            {
                for (int i = 0; i < handlers.Count; ++i)
                {
                    var volatilePair = handlers[i];
                    Action<Result<T>> handler = volatilePair.First;
                    IAsyncSource source = handlers[i].Second;
                    Result tryResult = Func.Try(handler, this.result);
                    source.SetResult(tryResult);
                }
            }

            return true;
        }

        public IAsync Receive(Action<Result> handler)
        {
            // Adapts an untyped handler by passing the typed result to it as a Result.
            Action<Result<T>> actionWrapper = (result) => handler(result);
            IAsync retAsync = Receive(actionWrapper);
            return retAsync;
        }

        public IAsync Receive(Action<Result<T>> handler)
        {
            IAsyncSource source = Async.NewSource();

            bool immediate = false;

            lock (this.sync)
            {
                // Whether to run now or queue is decided under the lock. The handler itself runs
                // after the lock is released.
                if (result != null)
                {
                    immediate = true;
                }
                else
                {
                    if (this.handlers == null)
                    {
                        // The list is created only when the first handler has to wait.
                        this.handlers = new List<Pair<Action<Result<T>>, IAsyncSource>>(1);
                    }

                    this.handlers.Add(Pair.Create(handler, source));
                }
            }

            if (immediate)
            {
                // Safe to read without the lock, because once result is set it is never changed
                // again.
                Result tryResult = Func.Try(handler, this.result);
                source.SetResult(tryResult);
            }

            return source.AsReceiveOnly();
        }
    }
}
