using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Members as forwarded by IMaskedBitmapSourceProxy.2.cs. A typed source is a source: its formats
// follow from its pixel types.
public interface IMaskedBitmapSource<TContent, TMask>
    : IMaskedBitmapSource
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    void CopyPixels(RegionPtr<TContent> dstContent, RegionPtr<TMask>? dstMask, Point2Int32 sourceOffset);

    /// <summary>
    /// The content's pixels have the type TContent, so this is its format.
    /// </summary>
    PixelFormat IMaskedBitmapSource.ContentPixelFormat => default(TContent).PixelFormat;

    /// <summary>
    /// The mask's pixels have the type TMask, so this is its format.
    /// </summary>
    PixelFormat IMaskedBitmapSource.MaskPixelFormat => default(TMask).PixelFormat;
}
