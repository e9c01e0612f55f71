/*
 * The untyped side of a masked source: its size and the pixel formats of its content and mask.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

public interface IMaskedBitmapSource
    : IObjectRef
{
    PixelFormat ContentPixelFormat { get; }

    bool HasContentMask { get; }

    PixelFormat MaskPixelFormat { get; }

    SizeInt32 Size { get; }
}
