/*
 * Creates a typed document proxy for the one pixel type fixed by TPixel.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeDocumentProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef is not an IFileTypeDocument<TPixel>
        // for this exact TPixel.
        return new IFileTypeDocumentProxy<TPixel>((IFileTypeDocument<TPixel>)objectRef, proxyOptions);
    }
}
