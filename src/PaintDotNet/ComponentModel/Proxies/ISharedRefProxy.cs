/*
 * Proxy of ISharedRef<T> built on ObjectRefProxy. Construction calls VerifyNotDisposed on the
 * wrapped reference after the base constructor, and every read of Ref first checks the proxy, then
 * returns the inner reference's Ref.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class ISharedRefProxy<T> : ObjectRefProxy<ISharedRef<T>>, ISharedRef<T>
        where T : class, IDisposable
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISharedRefProxy(ISharedRef<T> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public T Ref
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Ref;
            }
        }
    }
}
