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

    PixelFormat ContentPixelFormat { get; }

    bool HasContentMask { get; }

    PixelFormat MaskPixelFormat { get; }

    SizeInt32 Size { get; }
}
