/*
 * Provides fixed implementations of IAsync. There are singletons whose Receive never runs the
 * handler, a holder for a result that is already known, and a proxy that forwards to another
 * IAsync. None of these types keeps a list of handlers. Each Receive either returns at once or
 * completes during the call.
 */
using PaintDotNet.Concurrency;
using PaintDotNet.Functional;
using System;

namespace PaintDotNet.Internal
{
    /// <summary>
    /// A stateless singleton: Receive drops the handler, never calls it, and returns the same
    /// instance so chained calls stay inert.
    /// </summary>
    internal sealed class NullAsync
        : IAsync
    {
        public static IAsync Instance
        {
            get
            {
                return instance;
            }
        }

        public IAsync Receive(Action<Result> handler)
        {
            return this;
        }

        private NullAsync()
        {
        }

        private static readonly NullAsync instance = new NullAsync();
    }

    internal sealed class AsyncConst<T>
        : IAsync<T>
    {
        private readonly Result<T> result;

        /// <summary>
        /// Runs the handler through Func.Try with the stored result during this call. It wraps the
        /// Result that Func.Try returns in a non-generic AsyncConst, so a receiver chained on the
        /// return value sees the handler's outcome rather than the original value.
        /// </summary>
        public IAsync Receive(Action<Result<T>> handler)
        {
            Result result = Func.Try(handler, this.result);
            return new AsyncConst(result);
        }

        public IAsync Receive(Action<Result> handler)
        {
            Result result = Func.Try(handler, this.result);
            return new AsyncConst(result);
        }

        public AsyncConst(Result<T> result)
        {
            this.result = result;
        }
    }

    /// <summary>
    /// The typed counterpart of NullAsync. Neither overload ever calls its handler.
    /// </summary>
    internal sealed class NullAsync<T>
        : IAsync<T>
    {
        public static IAsync<T> Instance
        {
            get
            {
                return NullAsync<T>.instance;
            }
        }

        public IAsync Receive(Action<Result> handler)
        {
            return this;
        }

        /// <summary>
        /// The typed handler overload returns the non-generic NullAsync singleton, while the
        /// untyped overload returns this instance.
        /// </summary>
        public IAsync Receive(Action<Result<T>> handler)
        {
            return NullAsync.Instance;
        }

        private NullAsync()
        {
        }

        private static readonly NullAsync<T> instance = new NullAsync<T>();
    }

    /// <summary>
    /// Holds no result of its own. Every Receive is passed straight to the wrapped IAsync and
    /// returns whatever that call returns.
    /// </summary>
    internal sealed class AsyncProxy
        : IAsync
    {
        private readonly IAsync baseAsync;

        public IAsync Receive(Action<Result> handler)
        {
            return baseAsync.Receive(handler);
        }

        public AsyncProxy(IAsync baseAsync)
        {
            this.baseAsync = baseAsync;
        }
    }
}
