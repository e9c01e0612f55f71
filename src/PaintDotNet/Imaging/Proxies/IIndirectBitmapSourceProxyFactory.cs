/*
 * Builds IIndirectBitmapSourceProxy instances from an untyped IObjectRef for the proxy machinery.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIndirectBitmapSourceProxyFactory<TPixelSource, TPixelDst>
    : ObjectRefProxyFactory
    where TPixelSource : unmanaged, INaturalPixelInfo
    where TPixelDst : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException unless the object implements IIndirectBitmapSource
        // with the same two pixel types this factory was given.
        return new IIndirectBitmapSourceProxy<TPixelSource, TPixelDst>((IIndirectBitmapSource<TPixelSource, TPixelDst>)objectRef, proxyOptions);
    }
}
