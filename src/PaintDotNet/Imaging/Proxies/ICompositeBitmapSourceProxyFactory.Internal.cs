/*
 * Builds an ICompositeBitmapSourceProxy for an object reference that must implement
 * ICompositeBitmapSource. Any other type makes the cast throw InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ICompositeBitmapSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions) =>
        new ICompositeBitmapSourceProxy((ICompositeBitmapSource)objectRef, proxyOptions);
}
