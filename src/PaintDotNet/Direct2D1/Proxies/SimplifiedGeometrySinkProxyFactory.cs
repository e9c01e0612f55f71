/*
 * Builds a SimplifiedGeometrySinkProxy by casting the IObjectRef to ISimplifiedGeometrySink, which
 * throws InvalidCastException for any other object.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class SimplifiedGeometrySinkProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new SimplifiedGeometrySinkProxy((ISimplifiedGeometrySink)objectRef, proxyOptions);
        }
    }
}
