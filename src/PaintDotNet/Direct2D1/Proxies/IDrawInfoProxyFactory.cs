/*
 * Builds an IDrawInfoProxy for an object reference; the cast throws InvalidCastException when the
 * object is not an IDrawInfo.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDrawInfoProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDrawInfoProxy((IDrawInfo)objectRef, proxyOptions);
    }
}
