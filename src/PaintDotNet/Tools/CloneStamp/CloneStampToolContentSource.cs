/*
 * Clone-stamp renderer: it keeps its own reference to the sampled image, plus a view of that image
 * shifted by the change set's sampling offset. It also scales the inherited brush-stroke mask by
 * the color's alpha, so the stamp's opacity fades its coverage.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.CloneStamp;

using BrushToolContentSourceBase = BrushBase.BrushToolContentSourceBase<
    CloneStampTool,
    CloneStampToolChanges,
    CloneStampToolUI>;

internal sealed partial class CloneStampToolContentSource
    : BrushToolContentSourceBase
{
    public CloneStampToolContentSource(IBitmapSource<ColorBgra32> sampleSource, CloneStampToolChanges changes)
        : base(sampleSource.Size, changes)
    {
        this.sampleSource = sampleSource.CreateRefT();
        // The offset view lets a destination pixel read the source pixel displaced by
        // SourceSamplingOffset, and it is disposed together with the source reference.
        txSampleSource = new OffsetBitmapSource<ColorBgra32>(sampleSource, changes.SourceSamplingOffset);
        opacity = changes.Color.A;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.sampleSource, disposing);
        DisposableUtil.Free(ref this.txSampleSource, disposing);
        base.Dispose(disposing);
    }

    protected override void OnCopyMaskPixels(RegionPtr<ColorAlpha8> dstMask, Point2Int32 renderOffset)
    {
        base.OnCopyMaskPixels(dstMask, renderOffset);
        // Runs after the base mask so stroke coverage exists first; for example, a mask value of
        // 255 with opacity 128 ends up at about half strength.
        PixelKernels.MultiplyAlpha8ByConst(dstMask, this.opacity);
    }
}
