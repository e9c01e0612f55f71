/*
 * Builds proxies for unique references. UniqueRefProxyFactory wraps an IUniqueRef in
 * UniqueRefProxy, whose Ref getter reads the wrapped reference's Ref on every call.
 * UniqueRefProxyFactory<T> instead casts to IUniqueRef<T> and wraps it in UniqueRefProxy<T>, for
 * callers that need the typed reference. Both factories cast their argument, so a reference of the
 * wrong kind throws InvalidCastException.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class UniqueRefProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new UniqueRefProxy((IUniqueRef)objectRef, proxyOptions);
        }
    }

    internal class UniqueRefProxy
        : ObjectRefProxy<IUniqueRef>
        , IUniqueRef
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public UniqueRefProxy(IUniqueRef objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public IDisposable? Ref
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Nothing is cached here, so each read returns whatever the inner reference
                // reports at that moment.
                return this.InnerRef.Ref;
            }
        }
    }

    internal sealed class UniqueRefProxyFactory<T>
        : ObjectRefProxyFactory
        where T: class, IDisposable
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new UniqueRefProxy<T>((IUniqueRef<T>)objectRef, proxyOptions);
        }
    }
}
