using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Canvas;

/// <summary>
/// One layer of what the canvas shows (the checkerboard, the document, the selection outline, a
/// tool's handles, a busy spinner): the canvas renders its visible layers in order, each in canvas
/// coordinates, once for every view that shows it. A layer belongs to the thread that made it.
/// When what it draws changes it invalidates an area, which the layer works out in canvas
/// coordinates for each registered view (the same handle covers a different canvas area at each
/// zoom) and raises <see cref="Invalidated"/> for the canvas to repaint.
/// </summary>
internal abstract class CanvasLayer
    : ThreadAffinitizedObjectBase,
      IIsDisposed
{
    private readonly List<CanvasView> canvasViews = [];
    private bool isVisible = true;
    private bool isTopMost;

    protected CanvasLayer()
    {
    }

    ~CanvasLayer()
    {
        Dispose(false);
    }

    public bool IsDisposed { get; private set; }

    public void Dispose()
    {
        if (!this.IsDisposed)
        {
            this.IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.canvasViews.Clear();
            this.Owner = null;
        }
    }

    /// <summary>
    /// The canvas that holds the layer (a DocumentCanvas), or null while the layer is in none.
    /// </summary>
    public object? Owner { get; private set; }

    /// <summary>
    /// Called by the canvas when it takes the layer in (with itself) or lets it go (null).
    /// </summary>
    public void SetOwner(object? owner)
    {
        VerifyAccess();

        if (!ReferenceEquals(owner, this.Owner))
        {
            this.Owner = owner;
            Invalidate();
        }
    }

    /// <summary>
    /// A hidden layer is not rendered; the setter invalidates nothing itself, that is left to
    /// <see cref="OnIsVisibleChanged"/> (which by default invalidates the whole layer).
    /// </summary>
    public bool IsVisible
    {
        get => this.isVisible;

        set
        {
            VerifyAccess();

            if (value != this.isVisible)
            {
                bool oldValue = this.isVisible;
                this.isVisible = value;
                OnIsVisibleChanged(oldValue, value);
            }
        }
    }

    protected virtual void OnIsVisibleChanged(bool oldValue, bool newValue)
    {
        Invalidate();
    }

    /// <summary>
    /// A topmost layer is rendered after all the others (a busy spinner over the handles and the
    /// selection), whatever its place in the canvas's list of layers.
    /// </summary>
    public bool IsTopMost
    {
        get => this.isTopMost;

        set
        {
            VerifyAccess();

            if (value != this.isTopMost)
            {
                this.isTopMost = value;
                Invalidate();
            }
        }
    }

    /// <summary>
    /// The views that show this layer, in the order they were registered.
    /// </summary>
    public IReadOnlyList<CanvasView> CanvasViews => this.canvasViews;

    public void RegisterView(CanvasView canvasView)
    {
        ArgumentNullException.ThrowIfNull(canvasView);
        VerifyAccess();

        if (!this.canvasViews.Contains(canvasView))
        {
            this.canvasViews.Add(canvasView);
            OnViewRegistered(canvasView);
        }
    }

    public void UnregisterView(CanvasView canvasView)
    {
        ArgumentNullException.ThrowIfNull(canvasView);
        VerifyAccess();

        if (this.canvasViews.Remove(canvasView))
        {
            // What the layer made for the view's device goes with the view.
            OnInvalidateDeviceResources(canvasView);
            OnViewUnregistered(canvasView);
        }
    }

    protected virtual void OnViewRegistered(CanvasView canvasView)
    {
        Invalidate();
    }

    protected virtual void OnViewUnregistered(CanvasView canvasView)
    {
    }

    /// <summary>
    /// Raised with a view and the canvas area of it that must be repainted.
    /// </summary>
    public event EventHandler<ValueEventArgs<(CanvasView canvasView, RectDouble canvasRect)>>? Invalidated;

    /// <summary>
    /// Invalidates everything the layer may cover: the whole canvas of each view (with the padding
    /// kept around it, where shadows and handles may reach).
    /// </summary>
    public void Invalidate()
    {
        VerifyAccess();

        foreach (CanvasView canvasView in this.canvasViews.ToArray())
        {
            SizeDouble padding = canvasView.ConvertViewportToCanvas(canvasView.CanvasExtentPadding);
            RectDouble canvasRect = new RectDouble(Point2Double.Zero, canvasView.CanvasSize);
            RaiseInvalidated(canvasView, RectDouble.Inflate(canvasRect, padding.Width, padding.Height));
        }
    }

    /// <summary>
    /// Invalidates <paramref name="canvasRect"/> in every view.
    /// </summary>
    public void Invalidate(RectDouble canvasRect)
    {
        VerifyAccess();

        foreach (CanvasView canvasView in this.canvasViews.ToArray())
        {
            RaiseInvalidated(canvasView, canvasRect);
        }
    }

    /// <summary>
    /// Invalidates, in each view, the canvas area that <paramref name="calculateInvalidCanvasRect"/>
    /// works out for that view from <paramref name="rect"/>.
    /// </summary>
    public void Invalidate(CalculateInvalidCanvasRectCallback calculateInvalidCanvasRect, RectDouble rect)
    {
        ArgumentNullException.ThrowIfNull(calculateInvalidCanvasRect);
        VerifyAccess();

        foreach (CanvasView canvasView in this.canvasViews.ToArray())
        {
            RaiseInvalidated(canvasView, calculateInvalidCanvasRect(canvasView, rect));
        }
    }

    private void RaiseInvalidated(CanvasView canvasView, RectDouble canvasRect)
    {
        // A disposed layer, or one in no canvas, has nobody to repaint for it.
        if (this.IsDisposed || this.Owner is null || canvasRect.IsEmpty)
        {
            return;
        }

        this.Invalidated?.Invoke(this, new ValueEventArgs<(CanvasView, RectDouble)>((canvasView, canvasRect)));
    }

    /// <summary>
    /// Drops what the layer made for the device of <paramref name="canvasView"/> (the device was
    /// lost or replaced); it is made again on the next render.
    /// </summary>
    public void InvalidateDeviceResources(CanvasView canvasView)
    {
        ArgumentNullException.ThrowIfNull(canvasView);
        VerifyAccess();
        OnInvalidateDeviceResources(canvasView);
    }

    protected virtual void OnInvalidateDeviceResources(CanvasView canvasView)
    {
    }

    /// <summary>
    /// Renders the layer into <paramref name="dc"/>, whose transform maps canvas coordinates to the
    /// view's, within <paramref name="canvasClipRect"/>. A hidden or disposed layer draws nothing.
    /// </summary>
    public void Render(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView)
    {
        ArgumentNullException.ThrowIfNull(dc);
        ArgumentNullException.ThrowIfNull(canvasView);
        VerifyAccess();

        if (this.IsDisposed || !this.isVisible)
        {
            return;
        }

        OnRender(dc, canvasClipRect, canvasView);
    }

    protected abstract void OnRender(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView);
}
