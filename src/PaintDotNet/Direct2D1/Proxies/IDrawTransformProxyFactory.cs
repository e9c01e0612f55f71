/*
 * Builds an IDrawTransformProxy for an object reference; the cast throws InvalidCastException when
 * the object is not an IDrawTransform.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDrawTransformProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDrawTransformProxy((IDrawTransform)objectRef, proxyOptions);
    }
}
