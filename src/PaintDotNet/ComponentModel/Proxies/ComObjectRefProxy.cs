/*
 * Wraps an IComObjectRef in a proxy that forwards COM interface queries to the wrapped reference,
 * held through the ObjectRefProxy base as InnerRef. The factory casts its IObjectRef argument to
 * IComObjectRef, so any other kind of reference throws InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class ComObjectRefProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ComObjectRefProxy((IComObjectRef)objectRef, proxyOptions);
        }
    }

    internal class ComObjectRefProxy
        : ObjectRefProxy<IComObjectRef>
        , IComObjectRef
        , IComObject
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ComObjectRefProxy(IComObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryQueryInterfaceNative(Guid iid, out SafeIUnknownRef newIUnknownRef)
        {
            // The out reference comes straight from the inner object, and the result is the inner
            // object's; the proxy adds no state or checks of its own.
            return this.InnerRef.TryQueryInterfaceNative(iid, out newIUnknownRef);
        }
    }
}
