using System;
using System.Threading;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// A reference of its own to an inner object: calls are forwarded to the inner reference, and
    /// the proxy's lifetime holds the inner object alive as the options say.
    /// </summary>
    public abstract class ObjectRefProxy
        : RefTrackedObject,
          IObjectRefProxy
    {
        /// <summary>
        /// The message of the [Obsolete] mark on the proxies' IInternalImpl members, which only the
        /// program's own types may implement.
        /// </summary>
        protected const string ObsoletedInternalImplementationOnlyMessage = "This member may only be implemented internally.";

        private IObjectRef? innerRef;
        private readonly ObjectRefProxyOptions proxyOptions;
        private int holdsAddedRef;

        public IObjectRef InnerRef => this.innerRef!;

        /// <summary>
        /// A proxy of the object as the interface <typeparamref name="TInterface"/>, made by that
        /// interface's proxy factory (<see cref="ObjectRefExtensions.CreateProxy{TInterface}"/>).
        /// </summary>
        public static TInterface CreateProxy<TInterface>(TInterface objectRef, ObjectRefProxyOptions proxyOptions)
            where TInterface : class, IObjectRef
        {
            return objectRef.CreateProxy(proxyOptions);
        }

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;

        protected ObjectRefProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            ArgumentNullException.ThrowIfNull(objectRef);
            this.proxyOptions = proxyOptions;
            OnInnerRefSet(objectRef);

            if ((proxyOptions & ObjectRefProxyOptions.DoNotCreateRef) == 0)
            {
                // The proxy takes a reference of its own, released when the proxy is disposed.
                if (objectRef is IRefCountedObject refCounted)
                {
                    ObjectDisposedException.ThrowIf(!refCounted.TryAddRef(out _), objectRef);
                    this.holdsAddedRef = 1;
                }
                else
                {
                    objectRef.VerifyNotDisposed();
                }
            }

            this.innerRef = objectRef;
        }

        /// <summary>
        /// Called with the inner reference before it is stored; derived proxies check its type.
        /// </summary>
        protected virtual void OnInnerRefSet(IObjectRef innerRef)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.proxyOptions & ObjectRefProxyOptions.ProhibitDispose) != 0)
            {
                throw new InvalidOperationException("This object may not be disposed");
            }

            IObjectRef? innerRef = this.innerRef;
            if (innerRef is not null)
            {
                if (Interlocked.Exchange(ref this.holdsAddedRef, 0) != 0)
                {
                    ((IRefCountedObject)innerRef).ReleaseRef(disposing);
                }

                if (disposing && (this.proxyOptions & ObjectRefProxyOptions.DisposeInnerRef) != 0)
                {
                    innerRef.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
