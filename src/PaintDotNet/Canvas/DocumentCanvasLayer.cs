using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Canvas;

/// <summary>
/// The canvas layer that shows the document: it keeps a <see cref="DocumentRenderer"/> for the
/// document (the composite of its visible layers, with the layer overlays that tools set) and
/// draws the part of it that the view needs. The renderer is made anew when the document is
/// replaced; changes inside the document reach it through Document.RendererInvalidated.
/// </summary>
internal sealed class DocumentCanvasLayer
    : CanvasLayer
{
    private Document? document;
    private DocumentRenderer? documentRenderer;

    public DocumentCanvasLayer()
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (this.document is not null)
            {
                this.document.RendererInvalidated -= OnDocumentRendererInvalidated;
            }

            DisposableUtil.Free(ref this.documentRenderer);
            this.document = null;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The document shown, or null for none. Setting another document replaces the renderer and
    /// invalidates the whole layer.
    /// </summary>
    public Document? Document
    {
        get => this.document;

        set
        {
            VerifyAccess();

            if (ReferenceEquals(value, this.document))
            {
                return;
            }

            if (this.document is not null)
            {
                this.document.RendererInvalidated -= OnDocumentRendererInvalidated;
            }

            DisposableUtil.Free(ref this.documentRenderer);
            this.document = value;

            if (value is not null)
            {
                this.documentRenderer = new DocumentRenderer(this);
                value.RendererInvalidated += OnDocumentRendererInvalidated;
            }

            Invalidate();
        }
    }

    /// <summary>
    /// The renderer rebuilds its composite on its own; the layer repaints what it shows (when the
    /// change comes on the layer's thread).
    /// </summary>
    private void OnDocumentRendererInvalidated(object? sender, DocumentRendererInvalidatedEventArgs e)
    {
        if (!this.IsDisposed && CheckAccess())
        {
            Invalidate();
        }
    }

    /// <summary>
    /// The renderer of the document; null while there is no document.
    /// </summary>
    public DocumentRenderer? DocumentRenderer => this.documentRenderer;

    protected override void OnRender(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView)
    {
        DocumentRenderer? renderer = this.documentRenderer;

        if (renderer is null || renderer.IsDisposed)
        {
            return;
        }

        // Only the document pixels that the clip touches are drawn (whole pixels, so that a zoomed
        // view draws each of them as one block).
        RectInt32 documentBounds = new RectInt32(Point2Int32.Zero, renderer.Size);
        RectInt32 srcRect = RectInt32.Intersect(canvasClipRect.Int32Bound, documentBounds);

        if (srcRect.Width <= 0 || srcRect.Height <= 0)
        {
            return;
        }

        using IBitmapSource<ColorRgba128Float> clipped = renderer.CreateClipper(srcRect);
        using IDeviceBitmap bitmap = dc.CreateBitmap(clipped);

        // Past 100% zoom each document pixel is shown as a sharp square; below it the pixels are
        // averaged.
        InterpolationMode interpolationMode = canvasView.ScaleRatio > 1.0
            ? InterpolationMode.NearestNeighbor
            : InterpolationMode.Linear;

        dc.DrawBitmap(bitmap, (RectFloat)srcRect, 1f, interpolationMode);
    }
}
