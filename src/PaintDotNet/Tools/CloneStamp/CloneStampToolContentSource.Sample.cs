using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.CloneStamp;

/// <summary>
/// The clone stamp lays down the sampled pixels, displaced by the sampling offset, wherever the
/// stroke covers.
/// </summary>
internal sealed partial class CloneStampToolContentSource
{
    private IBitmapSource<ColorBgra32>? sampleSource;
    private OffsetBitmapSource<ColorBgra32>? txSampleSource;
    private readonly byte opacity;

    protected override void OnCopyContentPixels(RegionPtr<ColorBgra32> dstContent, Point2Int32 renderOffset)
    {
        this.txSampleSource!.CopyPixels(dstContent, renderOffset);
    }
}
