using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Members as forwarded by IMaskedBitmapSourceProxy.2.cs.
public interface IMaskedBitmapSource<TContent, TMask>
    : IObjectRef
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    void CopyPixels(RegionPtr<TContent> dstContent, RegionPtr<TMask>? dstMask, Point2Int32 sourceOffset);

    /// <summary>
    /// The content's pixels have the type TContent, so this is its format.
    /// </summary>
    PixelFormat ContentPixelFormat => default(TContent).PixelFormat;

    bool HasContentMask { get; }

    /// <summary>
    /// The mask's pixels have the type TMask, so this is its format.
    /// </summary>
    PixelFormat MaskPixelFormat => default(TMask).PixelFormat;

    SizeInt32 Size { get; }
}
