/*
 * Builds an IBitmapEffectSelectionInfoProxy around an object reference, passing the proxy options
 * on unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IBitmapEffectSelectionInfoProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException when objectRef does not implement
        // IBitmapEffectSelectionInfo.
        return new IBitmapEffectSelectionInfoProxy((IBitmapEffectSelectionInfo)objectRef, proxyOptions);
    }
}
