/*
 * Builds an ICompositableBitmapSourceProxy for an object reference. The object must implement
 * ICompositableBitmapSource, or the cast throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ICompositableBitmapSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions) =>
        new ICompositableBitmapSourceProxy((ICompositableBitmapSource)objectRef, proxyOptions);
}
