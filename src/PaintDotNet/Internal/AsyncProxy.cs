/*
 * Forwards both Receive overloads unchanged to a wrapped IAsync<T>, exposing only the IAsync<T>
 * surface of that object to holders of the proxy.
 */
using System;
using PaintDotNet.Concurrency;
using PaintDotNet.Functional;

namespace PaintDotNet.Internal
{
    internal sealed class AsyncProxy<T>
        : IAsync<T>
    {
        private readonly IAsync<T> baseAsync;

        #region IAsync<T> Members

        public IAsync Receive(Action<Result<T>> handler)
        {
            return this.baseAsync.Receive(handler);
        }

        #endregion

        #region IAsync Members

        public IAsync Receive(Action<Result> handler)
        {
            // The cast selects the untyped IAsync.Receive overload on the wrapped object instead
            // of the Result<T> one.
            return ((IAsync)this.baseAsync).Receive(handler);
        }

        #endregion

        public AsyncProxy(IAsync<T> baseAsync)
        {
            this.baseAsync = baseAsync;
        }
    }
}
