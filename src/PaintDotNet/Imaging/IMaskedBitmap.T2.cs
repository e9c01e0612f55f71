/*
 * Describes a bitmap built from a content image and a mask image, each with its own pixel type.
 * Internal callers can get or replace either one as a locked bitmap. The interface also reports
 * both pixel formats, the size, and whether a content mask is present.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Members as forwarded by IMaskedBitmapProxy.cs.
public interface IMaskedBitmap<TContent, TMask>
    : IMaskedBitmapSource<TContent, TMask>
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    internal ILockedBitmap<TContent> GetContentBitmap();

    internal ILockedBitmap<TMask> GetMaskBitmap();

    internal void SetContentBitmap(ILockedBitmap<TContent> contentBitmap);

    internal void SetMaskBitmap(ILockedBitmap<TMask> maskBitmap);

    PixelFormat ContentPixelFormat { get; }

    bool HasContentMask { get; }

    PixelFormat MaskPixelFormat { get; }

    SizeInt32 Size { get; }
}
