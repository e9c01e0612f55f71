using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System;

namespace PaintDotNet.Canvas;

/// <summary>
/// Draws the outline of the workspace's selection over the document: each polygon's edges (the
/// geometry of a <see cref="SelectionGeometryCache"/>, made once per selection) as a black hair
/// line on a white line twice as wide, so the outline shows on any pixels.
/// <see cref="RenderingChanged"/> is raised each time the drawn outline changes (a new selection
/// or another selection object); the busy spinner waits on it when it stands in for a selection
/// still being worked out.
/// </summary>
internal sealed class SelectionCanvasLayer
    : CanvasLayer
{
    private Selection? selection;
    private SelectionGeometryCache? geometryCache;

    public event EventHandler? RenderingChanged;

    public Selection? Selection
    {
        get => this.selection;
        set
        {
            this.VerifyAccess();

            if (value != this.selection)
            {
                if (this.selection is not null)
                {
                    this.selection.Changed -= OnSelectionChanged;
                }

                this.selection = value;

                if (this.selection is not null)
                {
                    this.selection.Changed += OnSelectionChanged;
                }

                OnRenderingChanged();
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.selection is not null)
        {
            this.selection.Changed -= OnSelectionChanged;
            this.selection = null;
        }

        DisposableUtil.Free(ref this.geometryCache, disposing);

        base.Dispose(disposing);
    }

    private void OnSelectionChanged(object? sender, EventArgs e)
    {
        OnRenderingChanged();
    }

    private void OnRenderingChanged()
    {
        // The outline's geometry is made again, from a snapshot of the selection, when next drawn.
        DisposableUtil.Free(ref this.geometryCache);
        Invalidate();
        this.RenderingChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnRender(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView)
    {
        if (this.selection is null || this.selection.IsEmpty)
        {
            return;
        }

        this.geometryCache ??= new SelectionGeometryCache(dc.Factory, new SelectionSnapshot(this.selection));
        if (this.geometryCache.Geometry.Value is not IGeometry geometry)
        {
            return;
        }

        double hairWidth = canvasView.CanvasHairWidth;
        var white = dc.GetCachedOrCreateResource(SolidColorBrushCache.Get(SrgbColors.White));
        var black = dc.GetCachedOrCreateResource(SolidColorBrushCache.Get(SrgbColors.Black));

        foreach (var (brush, width) in new[] { (white, hairWidth * 2), (black, hairWidth) })
        {
            dc.DrawGeometry(geometry, brush, (float)width);
        }
    }
}
