/*
 * Shared base for brush-tool renderers: each tile request fills content and then the mask from the
 * tool's change set, checking for cancellation before, between and after the two steps. Subclasses
 * supply content through OnCopyContentPixels and may post-process the mask by overriding
 * OnCopyMaskPixels, which by default rasterizes the sampled stroke path through the change set's
 * render cache.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.BrushBase;

internal abstract partial class BrushToolContentSourceBase<TTool, TChanges, TUI>
        : CancellableMaskedBitmapSourceBgra32Base
    where TTool : BrushToolBase<TTool, TChanges, TUI>
    where TChanges : BrushToolChangesBase<TChanges, TTool>
    where TUI : BrushToolUIBase<TUI, TTool, TChanges>, new()
{
    protected BrushToolContentSourceBase(SizeInt32 size, TChanges changes)
        : base(size, enableRealizations: true)
    {
        Validate.IsNotNull(changes);
        this.changes = changes;
    }

    protected TChanges Changes => this.changes;

    /// <summary>
    /// Sealed, so subclasses can change only the two steps and never their order or the
    /// cancellation checks around them.
    /// </summary>
    protected sealed override void OnCopyPixels(
        RegionPtr<ColorBgra32> dstContent,
        RegionPtr<ColorAlpha8>? dstMask,
        Point2Int32 renderOffset)
    {
        ThrowIfCancellationRequested();
        OnCopyContentPixels(dstContent, renderOffset);
        ThrowIfCancellationRequested();
        OnCopyMaskPixels(dstMask.Value, renderOffset);
        ThrowIfCancellationRequested();
    }

    protected virtual void OnCopyMaskPixels(RegionPtr<ColorAlpha8> dstMask, Point2Int32 renderOffset)
    {
        this.changes.RenderCache.RenderMask(dstMask, renderOffset, this.changes.SampledBrushStrokePathSnapshot, this);
    }
}
