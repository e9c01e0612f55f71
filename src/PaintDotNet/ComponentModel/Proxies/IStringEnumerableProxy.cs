/*
 * Proxy that exposes an IStringEnumerable by forwarding to the wrapped reference. Every member
 * checks the proxy's disposal first. The enumerators returned are the inner object's own and are
 * not wrapped in proxies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IStringEnumerableProxy
        : ObjectRefProxy<IStringEnumerable>
        , IStringEnumerable
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IStringEnumerableProxy(IStringEnumerable objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs the wrapped reference's disposal check before the proxy is used.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<string> GetEnumerator()
        {
            VerifyNotDisposed();
            return InnerRef.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            VerifyNotDisposed();
            // This explicit non-generic form casts InnerRef to IEnumerable to reach its own
            // implementation.
            return ((IEnumerable)InnerRef).GetEnumerator();
        }

        /// <summary>
        /// Obsolete as an error, so it cannot be called from source; the body still checks disposal
        /// and forwards.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
