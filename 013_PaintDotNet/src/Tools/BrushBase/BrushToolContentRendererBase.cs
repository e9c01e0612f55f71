using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.BrushBase;

/// <summary>
/// Renders a brush stroke into plain buffers (content, then mask) of a canvas of the given size:
/// the mask is the stroke's coverage from its render cache; each tool gives the content.
/// </summary>
internal abstract class BrushToolContentRendererBase<TTool, TChanges, TUI>
    where TTool : BrushToolBase<TTool, TChanges, TUI>
    where TChanges : BrushToolChangesBase<TChanges, TTool>
    where TUI : BrushToolUIBase<TUI, TTool, TChanges>, new()
{
    protected BrushToolContentRendererBase(int width, int height, TChanges changes)
    {
        Validate.IsNotNull(changes);
        this.Width = width;
        this.Height = height;
        this.Changes = changes;
    }

    public int Width { get; }

    public int Height { get; }

    protected TChanges Changes { get; }

    public void Render(RegionPtr<ColorBgra> dstContent, RegionPtr<ColorAlpha8> dstMask, Point2Int32 renderOffset)
    {
        OnRenderContent(dstContent, renderOffset);
        OnRenderMask(dstMask, renderOffset);
    }

    protected abstract void OnRenderContent(RegionPtr<ColorBgra> dstContent, Point2Int32 renderOffset);

    protected virtual void OnRenderMask(RegionPtr<ColorAlpha8> dstMask, Point2Int32 renderOffset)
    {
        this.Changes.RenderCache.RenderMask(dstMask, renderOffset, this.Changes.SampledBrushStrokePathSnapshot, null);
    }
}
