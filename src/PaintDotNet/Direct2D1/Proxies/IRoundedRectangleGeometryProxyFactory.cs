/*
 * A factory whose CreateProxy casts an IObjectRef to IRoundedRectangleGeometry and wraps it, with
 * the given options, in an IRoundedRectangleGeometryProxy.
 */
namespace PaintDotNet.Direct2D1.Proxies
{
    using System.Runtime.CompilerServices;
    using ComponentModel;

    internal sealed class IRoundedRectangleGeometryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IRoundedRectangleGeometryProxy((IRoundedRectangleGeometry)objectRef, proxyOptions);
        }
    }
}
