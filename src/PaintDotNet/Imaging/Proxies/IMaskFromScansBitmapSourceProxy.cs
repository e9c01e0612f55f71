/*
 * Wraps an IMaskFromScansBitmapSource so that both of its calls check the proxy's disposal state
 * and then forward to the wrapped object unchanged.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IMaskFromScansBitmapSourceProxy
    : ObjectRefProxy<IMaskFromScansBitmapSource>,
    IMaskFromScansBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMaskFromScansBitmapSourceProxy(IMaskFromScansBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Refuses to wrap an object that has already been disposed.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MaskFromScansAlphaMixture CopyPixels(
        MaskFromScansAlphaMixture alphaMixture,
        int startIndex,
        RegionPtr<ColorAlpha8> dst,
        Point2Int32 renderOffset)
    {
        VerifyNotDisposed();
        // The returned alpha mixture comes from the inner object as is.
        return InnerRef.CopyPixels(alphaMixture, startIndex, dst, renderOffset);
    }

    /// <summary>
    /// The parts of the returned tuple have the same names and types as CopyPixels' first two
    /// parameters, so their values can be passed straight on to it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public (MaskFromScansAlphaMixture AlphaMixture, int StartIndex) PreCopyPixels(RectInt32 bounds)
    {
        VerifyNotDisposed();
        return InnerRef.PreCopyPixels(bounds);
    }
}
