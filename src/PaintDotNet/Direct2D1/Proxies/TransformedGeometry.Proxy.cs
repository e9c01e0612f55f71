/*
 * Holds a single factory that casts an untyped object reference to ITransformedGeometry and wraps
 * it in a TransformedGeometryProxy with the given options; a reference of any other type makes the
 * cast throw InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class TransformedGeometryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new TransformedGeometryProxy((ITransformedGeometry)objectRef, proxyOptions);
        }
    }
}
