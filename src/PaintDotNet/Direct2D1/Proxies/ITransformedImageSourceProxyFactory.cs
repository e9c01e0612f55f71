/*
 * Creates an ITransformedImageSourceProxy for a reference; a reference that is not an
 * ITransformedImageSource makes the cast throw InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class ITransformedImageSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ITransformedImageSourceProxy((ITransformedImageSource)objectRef, proxyOptions);
    }
}
