/*
 * Draws a checkerboard with medium tiles across the canvas viewport, in the view's color space,
 * and redraws when checkerboard colors change. The effect is a device resource cached for one
 * canvas view. Rendering to a different view frees and rebuilds it. Invalidating device resources
 * for the last-rendered view frees it and forgets that view.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Canvas;

internal sealed class CheckerboardCanvasLayer
    : CanvasLayer,
        IOnCheckerboardColorsChanged
{
    void IOnCheckerboardColorsChanged.OnCheckerboardColorsChanged()
    {
        this.VerifyAccess();

        // Color changes that arrive after disposal or while the layer has no owner are ignored.
        if (this.IsDisposed || this.Owner is null)
        {
            return;
        }

        this.Invalidate();
    }

    private CanvasView? lastCanvasView;

    protected sealed override void OnInvalidateDeviceResources(CanvasView canvasView)
    {
        // Only the last-rendered view owns the cached effect, so invalidation for any other view
        // leaves it in place.
        if (object.ReferenceEquals(canvasView, this.lastCanvasView))
        {
            this.InvalidateDeviceResourcesImpl(canvasView);
            this.lastCanvasView = null;
        }

        base.OnInvalidateDeviceResources(canvasView);
    }

    private CheckerboardEffect? checkerboardEffect;

    private void InvalidateDeviceResourcesImpl(CanvasView canvasView)
    {
        DisposableUtil.Free(ref this.checkerboardEffect);
    }

    protected override void OnRender(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView)
    {
        // The cached effect was built from the previous view's drawing context, so it is freed
        // before another view uses it.
        if (!object.ReferenceEquals(canvasView, this.lastCanvasView))
        {
            this.InvalidateDeviceResourcesImpl(canvasView);
        }

        this.lastCanvasView = canvasView;

        if (this.checkerboardEffect is null)
        {
            this.checkerboardEffect = new CheckerboardEffect(dc);
        }

        this.checkerboardEffect.Properties.TileSize.SetValue(CheckerboardTileSize.Medium);
        this.checkerboardEffect.Properties.OutputColorSpace.SetValue(canvasView.ColorContext.ColorSpace);
        this.checkerboardEffect.Refresh();

        RectInt32 rectInt32 = canvasView.GetCanvasViewportPixelBounds();

        // The identity transform replaces the current one, so the effect lands exactly on the
        // viewport's pixel bounds.
        using (dc.UseTransform(Matrix3x2Float.Identity, MatrixMultiplyOrder.Replace))
        {
            dc.DrawImage(this.checkerboardEffect, ((Point2Float)rectInt32.Location), (RectFloat)rectInt32, InterpolationMode.Linear, CompositeMode.BoundedSourceCopy);
        }
    }
}
