using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Canvas;

/// <summary>
/// One view of the canvas: the viewport (the window area that shows it, in viewport pixels), the
/// zoom (ScaleRatio, viewport pixels per canvas pixel) and the scroll position (the canvas point
/// at the viewport's top-left corner), with the colour context the view presents in. Canvas
/// layers render in canvas coordinates and use it to size what must look the same at every zoom
/// (a hair is one viewport pixel) and to find what is visible.
/// </summary>
internal sealed class CanvasView
{
    private SizeDouble canvasSize;
    private SizeDouble viewportSize;
    private double scaleRatio = 1.0;
    private Point2Double viewportCanvasOffset;
    private SizeDouble canvasExtentPadding;

    public CanvasView(ICanvasColorContext colorContext)
    {
        ArgumentNullException.ThrowIfNull(colorContext);
        this.ColorContext = colorContext;
    }

    public ICanvasColorContext ColorContext { get; set; }

    /// <summary>
    /// The size of the document's canvas, in canvas pixels.
    /// </summary>
    public SizeDouble CanvasSize
    {
        get => this.canvasSize;
        set => this.canvasSize = CheckSize(value);
    }

    /// <summary>
    /// The size of the area that shows the canvas, in viewport pixels.
    /// </summary>
    public SizeDouble ViewportSize
    {
        get => this.viewportSize;
        set => this.viewportSize = CheckSize(value);
    }

    /// <summary>
    /// Viewport pixels per canvas pixel (2 at 200% zoom); finite and above zero.
    /// </summary>
    public double ScaleRatio
    {
        get => this.scaleRatio;

        set
        {
            if (!double.IsFinite(value) || value <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            this.scaleRatio = value;
        }
    }

    /// <summary>
    /// The canvas point shown at the viewport's top-left corner.
    /// </summary>
    public Point2Double ViewportCanvasOffset
    {
        get => this.viewportCanvasOffset;
        set => this.viewportCanvasOffset = value;
    }

    /// <summary>
    /// The margin, in viewport pixels, kept around the canvas on each side when scrolling (room
    /// for the canvas's drop shadow).
    /// </summary>
    public SizeDouble CanvasExtentPadding
    {
        get => this.canvasExtentPadding;
        set => this.canvasExtentPadding = CheckSize(value);
    }

    /// <summary>
    /// The width of one viewport pixel in canvas units: lines this wide look one pixel wide at any
    /// zoom.
    /// </summary>
    public double CanvasHairWidth => 1.0 / this.scaleRatio;

    public double ConvertViewportDXToCanvasDX(double viewportDX) => viewportDX / this.scaleRatio;

    public double ConvertViewportDYToCanvasDY(double viewportDY) => viewportDY / this.scaleRatio;

    public Point2Double ConvertViewportToCanvas(Point2Double viewportPt)
    {
        return new Point2Double(
            this.viewportCanvasOffset.X + (viewportPt.X / this.scaleRatio),
            this.viewportCanvasOffset.Y + (viewportPt.Y / this.scaleRatio));
    }

    public SizeDouble ConvertViewportToCanvas(SizeDouble viewportSize)
    {
        return new SizeDouble(viewportSize.Width / this.scaleRatio, viewportSize.Height / this.scaleRatio);
    }

    public RectDouble ConvertViewportToCanvas(RectDouble viewportRect)
    {
        return new RectDouble(ConvertViewportToCanvas(viewportRect.Location), ConvertViewportToCanvas(viewportRect.Size));
    }

    public Point2Double ConvertCanvasToViewport(Point2Double canvasPt)
    {
        return new Point2Double(
            (canvasPt.X - this.viewportCanvasOffset.X) * this.scaleRatio,
            (canvasPt.Y - this.viewportCanvasOffset.Y) * this.scaleRatio);
    }

    public SizeDouble ConvertCanvasToViewport(SizeDouble canvasSize)
    {
        return new SizeDouble(canvasSize.Width * this.scaleRatio, canvasSize.Height * this.scaleRatio);
    }

    public RectDouble ConvertCanvasToViewport(RectDouble canvasRect)
    {
        return new RectDouble(ConvertCanvasToViewport(canvasRect.Location), ConvertCanvasToViewport(canvasRect.Size));
    }

    /// <summary>
    /// The part of the canvas that the viewport shows, in canvas coordinates (empty when the view
    /// is scrolled off the canvas).
    /// </summary>
    public RectDouble GetVisibleCanvasBounds()
    {
        RectDouble viewportInCanvas = ConvertViewportToCanvas(new RectDouble(Point2Double.Zero, this.viewportSize));
        return RectDouble.Intersect(viewportInCanvas, new RectDouble(Point2Double.Zero, this.canvasSize));
    }

    /// <summary>
    /// The viewport pixels that the canvas covers, within the viewport: what lies outside is
    /// background.
    /// </summary>
    public RectInt32 GetCanvasViewportPixelBounds()
    {
        RectInt32 canvasInViewport = ConvertCanvasToViewport(new RectDouble(Point2Double.Zero, this.canvasSize)).Int32Bound;
        RectInt32 viewport = new RectDouble(Point2Double.Zero, this.viewportSize).Int32Bound;
        return RectInt32.Intersect(canvasInViewport, viewport);
    }

    private static SizeDouble CheckSize(SizeDouble size)
    {
        if (!double.IsFinite(size.Width) || !double.IsFinite(size.Height) || size.Width < 0 || size.Height < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(size));
        }

        return size;
    }
}
