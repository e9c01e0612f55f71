/*
 * Paint-bucket renderer: it holds its own reference to the sampled image and the change set, and
 * builds a canvas-sized source from a frozen fill brush in the foreground and background colors.
 * Building the fill mask is deferred to a lazy result until first requested. Optional busy and
 * finished-or-cancelled callbacks can be registered, and both owned sources are released on
 * dispose.
 */
using PaintDotNet.Functional;
using PaintDotNet.Imaging;

namespace PaintDotNet.Tools.PaintBucket;

using SampleFormat = ColorBgra32;

internal sealed partial class PaintBucketToolContentSource
    : CancellableMaskedBitmapSourceBgra32Base
{
    public PaintBucketToolContentSource(IBitmapSource<SampleFormat> sampleSource, PaintBucketToolChanges changes)
        : base(sampleSource.Size, enableRealizations: true)
    {
        Validate.IsNotNull(changes);
        this.sampleSource = sampleSource.CreateRefT();
        this.changes = changes;

        brush = new LegacyFillBrush(
            this.changes.BrushFillType,
            this.changes.HatchStyle,
            this.changes.ForegroundColor,
            this.changes.BackgroundColor)
            .EnsureFrozen();

        brushSource = brush.CreateSource(Size);

        // CreateMaskSource runs on first access to the lazy result, not during construction.
        lazyStencil = LazyResult.New<IBitmapSource<ColorAlpha8>>(CreateMaskSource);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.sampleSource, disposing);
        DisposableUtil.Free(ref this.brushSource, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Either callback may be null; each call replaces both previously set callbacks.
    /// </summary>
    internal void SetListener(
        Action<PaintBucketToolChanges>? onBusyCallback,
        Action<PaintBucketToolChanges>? onFinishedOrCancelledCallback)
    {
        this.onBusyCallback = onBusyCallback;
        this.onFinishedOrCancelledCallback = onFinishedOrCancelledCallback;
    }
}
