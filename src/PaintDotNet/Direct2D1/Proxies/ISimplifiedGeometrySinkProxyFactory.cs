/*
 * CreateProxy casts the untyped IObjectRef to ISimplifiedGeometrySink and wraps it with the
 * options; an object of any other type makes the cast throw.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ISimplifiedGeometrySinkProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new ISimplifiedGeometrySinkProxy((ISimplifiedGeometrySink)objectRef, proxyOptions);
        }
    }
}
