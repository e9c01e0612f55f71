using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// The bitmap-source members in the form the newer IBitmapSource declares them (the rectangle
    /// passed by reference, GetPalette), forwarded to InnerRef like the rest of the proxy; the
    /// older forms beside them (CopyPixels with a rectangle by value, CopyPalette) stay.
    /// </summary>
    public partial class BitmapProxy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) =>
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IPalette IBitmapSource.GetPalette() => InnerRef.GetPalette();
    }
}
