/*
 * Copies an alpha mask in two steps. PreCopyPixels takes the bounds and returns a starting alpha
 * mixture and index; CopyPixels takes those values and returns an updated mixture.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Members as forwarded by IMaskFromScansBitmapSourceProxy.cs.
public interface IMaskFromScansBitmapSource
    : IObjectRef
{
    internal MaskFromScansAlphaMixture CopyPixels(MaskFromScansAlphaMixture alphaMixture, int startIndex, RegionPtr<ColorAlpha8> dst, Point2Int32 renderOffset);

    internal (MaskFromScansAlphaMixture AlphaMixture, int StartIndex) PreCopyPixels(RectInt32 bounds);
}
