/*
 * A canvas layer that draws a HandleDrawing scaled by the view's hair width, shifted by a canvas
 * offset and faded by an opacity. The constructor subscribes to the drawing's change notifications
 * and Dispose unsubscribes, so any change to the drawing repaints its area. Changing the offset,
 * the opacity or the visibility invalidates the drawing's area on the canvas. Hit testing and
 * invalidation use the same scaled and offset bounds that rendering produces.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Tools.Media;
using System;
using System.Linq;

namespace PaintDotNet.Canvas;

internal sealed class HandleDrawingCanvasLayer
    : CanvasLayer, IObjectChangedSink
{
    private readonly CalculateInvalidCanvasRectCallback calculateInvalidCanvasRect;
    private readonly HandleDrawing handleDrawing;
    private Point2Double canvasOffset;
    private double opacity = 1;

    public HandleDrawingCanvasLayer(HandleDrawing handleDrawing)
    {
        Validate.IsNotNull(handleDrawing);

        // The method-group delegate is created once and reused, so each invalidation does not
        // allocate a new delegate.
        this.calculateInvalidCanvasRect = this.CalculateInvalidCanvasRect;
        this.handleDrawing = handleDrawing;
        ChangeNotificationManager.AddChangedSink(handleDrawing, this, null);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            ChangeNotificationManager.RemoveChangedSink(handleDrawing, this, null);
        }

        base.Dispose(disposing);
    }

    public HandleDrawing HandleDrawing => this.handleDrawing;

    public Point2Double CanvasOffset
    {
        get => this.canvasOffset;
        set
        {
            this.VerifyAccess();

            if (value != this.canvasOffset)
            {
                // The area is invalidated before and after the change, so both the old position
                // and the new one are repainted.
                this.InvalidateHandleDrawing();
                this.canvasOffset = value;
                this.InvalidateHandleDrawing();
            }
        }
    }

    public double Opacity
    {
        get => this.opacity;
        set
        {
            this.VerifyAccess();

            if (value != this.opacity)
            {
                this.InvalidateHandleDrawing();
                this.opacity = value;
                this.InvalidateHandleDrawing();
            }
        }
    }

    protected override void OnIsVisibleChanged(bool oldValue, bool newValue)
    {
        this.InvalidateHandleDrawing();
        base.OnIsVisibleChanged(oldValue, newValue);
    }

    /// <summary>
    /// These are the same bounds the render transforms produce: each point is scaled by the hair
    /// width and then moved by the offset. For example, a point at (10,10) with a hair width of 2
    /// and an offset of (5,5) lands at (25,25).
    /// </summary>
    private RectDouble GetHandleDrawingCanvasBounds(CanvasView canvasView)
    {
        RectDouble bounds = this.handleDrawing.Bounds;
        double hairWidth = canvasView.CanvasHairWidth;
        RectDouble boundsScaled = RectDouble.Scale(bounds, hairWidth);
        return RectDouble.Offset(boundsScaled, this.canvasOffset);
    }

    public bool IsPointTouchingHandle(CanvasView canvasView, Point2Double canvasPt)
    {
        RectDouble rect = this.GetHandleDrawingCanvasBounds(canvasView);
        return rect.Contains(canvasPt);
    }

    private void InvalidateHandleDrawing()
    {
        this.VerifyAccess();
        // The rectangle passed here is zero because the callback works out the real area for each
        // view itself.
        this.Invalidate(this.calculateInvalidCanvasRect, RectDouble.Zero);
    }

    private RectDouble CalculateInvalidCanvasRect(CanvasView canvasView, RectDouble rect)
    {
        RectDouble handleDrawingCanvasBounds = this.GetHandleDrawingCanvasBounds(canvasView);
        // Adds one unit of margin on every side beyond the exact drawing bounds.
        return RectDouble.Inflate(handleDrawingCanvasBounds, 1, 1);
    }

    private void OnHandleDrawingChanged()
    {
        this.InvalidateHandleDrawing();
    }

    protected override void OnRender(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView)
    {
        // At zero or negative opacity nothing is drawn at all.
        if (this.opacity <= 0)
        {
            return;
        }

        RectDouble handleDrawingCanvasBounds = this.GetHandleDrawingCanvasBounds(canvasView);
        double hairWidth = canvasView.CanvasHairWidth;

        if (handleDrawingCanvasBounds.IntersectsWith(canvasClipRect))
        {
            bool pushedLayer = false;

            // A layer is pushed only for partial opacity, and it is popped below only if it was
            // pushed here.
            if (this.opacity < 1)
            {
                dc.PushLayer(
                    opacity: this.opacity,
                    layerOptions: LayerOptions.None);

                pushedLayer = true;
            }

            // The translate is applied first and the scale is nested inside it, so drawing
            // coordinates are scaled by the hair width first and then offset. This matches
            // GetHandleDrawingCanvasBounds.
            using (dc.UseTranslateTransform((float)this.canvasOffset.X, (float)this.canvasOffset.Y))
            using (dc.UseScaleTransform((float)hairWidth, (float)hairWidth))
            {
                this.handleDrawing.Render(dc);
            }

            if (pushedLayer)
            {
                dc.PopLayer();
            }
        }
    }

    void IObjectChangedSink.OnObjectChanged(object? source, object? sinkContext)
    {
        // Notifications that arrive after disposal, or while the layer has no owner, are ignored.
        if (this.IsDisposed || this.Owner is null)
        {
            return;
        }

        if (source == this.handleDrawing)
        {
            this.OnHandleDrawingChanged();
        }
    }
}
