using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Canvas;

/// <summary>
/// A canvas layer that keeps one <typeparamref name="TView"/> for each view that shows it (what it
/// draws depends on the view's zoom and device, e.g. the background's drop shadow): the view object
/// is made when the view is registered (<see cref="OnTryCreateCanvasLayerView"/>, which may
/// decline with null), renders for it, and is disposed when the view goes.
/// </summary>
internal abstract class CanvasLayer<TDerived, TView>
    : CanvasLayer
    where TDerived : CanvasLayer<TDerived, TView>
    where TView : CanvasLayerView<TView, TDerived>
{
    private readonly Dictionary<CanvasView, TView> layerViews = [];

    protected CanvasLayer()
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            foreach (TView layerView in this.layerViews.Values)
            {
                layerView.Dispose();
            }

            this.layerViews.Clear();
        }

        base.Dispose(disposing);
    }

    public bool TryGetCanvasLayerView(CanvasView canvasView, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out TView? layerView)
    {
        return this.layerViews.TryGetValue(canvasView, out layerView);
    }

    protected abstract TView? OnTryCreateCanvasLayerView(CanvasView canvasView);

    protected override void OnViewRegistered(CanvasView canvasView)
    {
        TView? layerView = OnTryCreateCanvasLayerView(canvasView);
        if (layerView is not null)
        {
            this.layerViews.Add(canvasView, layerView);
        }

        base.OnViewRegistered(canvasView);
    }

    protected override void OnViewUnregistered(CanvasView canvasView)
    {
        if (this.layerViews.Remove(canvasView, out TView? layerView))
        {
            layerView.Dispose();
        }

        base.OnViewUnregistered(canvasView);
    }

    protected override void OnInvalidateDeviceResources(CanvasView canvasView)
    {
        if (this.layerViews.TryGetValue(canvasView, out TView? layerView))
        {
            layerView.InvalidateDeviceResources();
        }

        base.OnInvalidateDeviceResources(canvasView);
    }

    protected override void OnRender(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView)
    {
        if (this.layerViews.TryGetValue(canvasView, out TView? layerView))
        {
            layerView.Render(dc, canvasClipRect);
        }
    }
}
