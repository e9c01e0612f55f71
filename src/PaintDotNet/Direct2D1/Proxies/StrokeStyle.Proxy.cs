/*
 * Holds two factories that turn an untyped object reference into a stroke style proxy: one casts
 * to IStrokeStyle and builds StrokeStyleProxy, the other casts to IStrokeStyle1 and builds
 * StrokeStyle1Proxy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class StrokeStyleProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new StrokeStyleProxy((IStrokeStyle)objectRef, proxyOptions);
        }
    }

    internal sealed class StrokeStyle1ProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// A reference that does not implement IStrokeStyle1 makes the cast throw
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new StrokeStyle1Proxy((IStrokeStyle1)objectRef, proxyOptions);
        }
    }
}
