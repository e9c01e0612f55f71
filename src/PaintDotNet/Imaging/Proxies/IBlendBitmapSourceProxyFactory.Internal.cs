/*
 * Builds an IBlendBitmapSourceProxy for an object reference. The object must implement
 * IBlendBitmapSource, or the cast throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBlendBitmapSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions) =>
        new IBlendBitmapSourceProxy((IBlendBitmapSource)objectRef, proxyOptions);
}
