/*
 * Keeps one layer's state for one view: the layer and the view are fixed at construction, and
 * subclasses keep what they make for that view's device. Dispose and InvalidateDeviceResources
 * both reach the OnInvalidateDeviceResources hook, so device resources are dropped in a single
 * place. Render hands drawing to the OnRender hook until the object is disposed. There is no
 * finalizer, so resources are dropped only through Dispose.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Canvas;

/// <summary>
/// What a <see cref="CanvasLayer{TDerived, TView}"/> keeps for one view: it renders the layer for
/// that view and holds the resources made for the view's device.
/// </summary>
internal abstract class CanvasLayerView<TDerived, TLayer>
    : IIsDisposed
    where TDerived : CanvasLayerView<TDerived, TLayer>
    where TLayer : CanvasLayer<TLayer, TDerived>
{
    protected CanvasLayerView(TLayer owner, CanvasView canvasView)
    {
        ArgumentNullException.ThrowIfNull(owner);
        ArgumentNullException.ThrowIfNull(canvasView);
        this.Owner = owner;
        this.CanvasView = canvasView;
    }

    public TLayer Owner { get; }

    public CanvasView CanvasView { get; }

    public bool IsDisposed { get; private set; }

    /// <summary>
    /// The flag is set before Dispose(true) runs. Repeated calls do nothing, and Render already
    /// draws nothing while the hooks are running.
    /// </summary>
    public void Dispose()
    {
        if (!this.IsDisposed)
        {
            this.IsDisposed = true;
            Dispose(true);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            OnInvalidateDeviceResources();
        }
    }

    public void InvalidateDeviceResources()
    {
        OnInvalidateDeviceResources();
    }

    protected virtual void OnInvalidateDeviceResources()
    {
    }

    /// <summary>
    /// dc and canvasClipRect are passed on unchecked. A disposed object simply draws nothing.
    /// </summary>
    public void Render(IDrawingContext dc, RectDouble canvasClipRect)
    {
        if (!this.IsDisposed)
        {
            OnRender(dc, canvasClipRect);
        }
    }

    protected virtual void OnRender(IDrawingContext dc, RectDouble canvasClipRect)
    {
    }
}
