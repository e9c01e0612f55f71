/*
 * Proxy that exposes an IObjectRefEnumerable by passing every call through to the wrapped
 * reference. Each member first checks that the proxy is not disposed and then forwards to
 * InnerRef. The enumerators it hands back come straight from the inner object and are not wrapped
 * in a proxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IObjectRefEnumerableProxy
        : ObjectRefProxy<IObjectRefEnumerable>
        , IObjectRefEnumerable
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRefEnumerableProxy(IObjectRefEnumerable objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs the wrapped reference's own disposal check, so the proxy is not built around a
            // reference that is already disposed.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<IObjectRef> GetEnumerator()
        {
            VerifyNotDisposed();
            return InnerRef.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            VerifyNotDisposed();
            // This explicit non-generic form casts InnerRef to IEnumerable so that its own
            // implementation is used.
            return ((IEnumerable)InnerRef).GetEnumerator();
        }

        /// <summary>
        /// Obsolete as an error, so source code cannot call it; the body still checks disposal and
        /// forwards.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
