/*
 * Holds a one-shot result and runs continuations against it. Receive runs its handler at once if a
 * result is already stored. Otherwise it queues the handler with a fresh source. Either way it
 * returns that source as a receive-only async. SetResult stores the first non-null result under
 * the lock and takes the queued list. It then runs each handler outside the lock, completing that
 * handler's source with the Result that Func.Try produces.
 */
using System.Collections.Generic;
using PaintDotNet.Concurrency;
using PaintDotNet.Functional;

namespace PaintDotNet.Internal
{
    internal class AsyncSource
        : IAsyncSource,
          IAsync
    {
        private readonly object sync = new object();
        private List<Pair<System.Action<Result>, IAsyncSource>> handlers;
        private Result result;

        public bool SetResult(Result result)
        {
            if (result == null)
            {
                throw new System.ArgumentNullException("result");
            }

            // This unlocked check is only an early exit. The check is repeated under the lock, so
            // two racing callers cannot both store a result.
            if (this.result != null)
            {
                return false;
            }

            List<Pair<System.Action<Result>, IAsyncSource>> handlers;

            lock (this.sync)
            {
                if (this.result != null)
                {
                    return false;
                }

                this.result = result;
                handlers = this.handlers;
                // Detaching the list gives it to this caller alone. Any later Receive sees the
                // stored result and runs its handler immediately instead of queueing.
                this.handlers = null;
            }

            if (handlers != null)
            {
                for (int i = 0; i < handlers.Count; ++i)
                {
                    System.Action<Result> handler = handlers[i].First;
                    IAsyncSource source = handlers[i].Second;
                    Result handlerResult = Func.Try(handler, this.result);
                    source.SetResult(handlerResult);
                }
            }

            return true;
        }

        public IAsync Receive(System.Action<Result> handler)
        {
            IAsyncSource source = Async.NewSource();
            bool executeHandlerNow = false;

            lock (this.sync)
            {
                if (this.result != null)
                {
                    executeHandlerNow = true;
                }
                else
                {
                    if (this.handlers == null)
                    {
                        this.handlers = new List<Pair<System.Action<Result>, IAsyncSource>>(1);
                    }

                    this.handlers.Add(Pair.Create(handler, source));
                }
            }

            if (executeHandlerNow)
            {
                Result handlerResult = Func.Try(handler, this.result);
                source.SetResult(handlerResult);
            }

            return source.AsReceiveOnly();
        }
    }
}
