using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PaintDotNet.Canvas;

/// <summary>
/// The canvas of one document workspace: its layers (the checkerboard, the document's own
/// <see cref="DocumentCanvasLayer"/> first, then those that tools and the workspace add, such as a
/// busy spinner) and the views that show it. A layer added to <see cref="CanvasLayers"/> is owned
/// by the canvas until it is removed: it is registered with every view, and its invalidations are
/// passed on through <see cref="Invalidated"/> for the presentation to repaint. Rendering draws
/// the visible layers in list order, the topmost ones last. The canvas belongs to the thread that
/// made it. Presenting the rendered frames (the swap chain) is done by the window that shows the
/// canvas, on Windows.
/// </summary>
internal sealed class DocumentCanvas
    : ThreadAffinitizedObjectBase,
      IIsDisposed
{
    private readonly List<CanvasView> canvasViews = [];
    private readonly LayerCollection canvasLayers;
    private readonly CheckerboardCanvasLayer checkerboardCanvasLayer;
    private readonly DocumentCanvasLayer documentCanvasLayer;
    private readonly SelectionCanvasLayer selectionCanvasLayer;
    private readonly EventHandler<ValueEventArgs<(CanvasView canvasView, RectDouble canvasRect)>> layerInvalidatedHandler;

    public DocumentCanvas()
    {
        this.layerInvalidatedHandler = OnLayerInvalidated;
        this.canvasLayers = new LayerCollection(this);
        // The checkerboard goes under the document, showing through its transparent pixels.
        this.checkerboardCanvasLayer = new CheckerboardCanvasLayer();
        this.canvasLayers.Add(this.checkerboardCanvasLayer);
        this.documentCanvasLayer = new DocumentCanvasLayer();
        this.canvasLayers.Add(this.documentCanvasLayer);
        this.selectionCanvasLayer = new SelectionCanvasLayer();
        this.canvasLayers.Add(this.selectionCanvasLayer);
    }

    public bool IsDisposed { get; private set; }

    public void Dispose()
    {
        if (this.IsDisposed)
        {
            return;
        }

        VerifyAccess();
        this.IsDisposed = true;

        // The other layers belong to whoever added them; they are only let go.
        this.canvasLayers.Clear();
        this.canvasViews.Clear();
        this.checkerboardCanvasLayer.Dispose();
        this.documentCanvasLayer.Dispose();
        this.selectionCanvasLayer.Dispose();
    }

    /// <summary>
    /// The layers of the canvas, bottom first.
    /// </summary>
    public Collection<CanvasLayer> CanvasLayers => this.canvasLayers;

    public DocumentCanvasLayer DocumentCanvasLayer => this.documentCanvasLayer;

    /// <summary>
    /// The outline of the workspace's selection, drawn over the document.
    /// </summary>
    public SelectionCanvasLayer SelectionCanvasLayer => this.selectionCanvasLayer;

    /// <summary>
    /// The document shown (that of <see cref="DocumentCanvasLayer"/>); its size is the canvas size
    /// of every view.
    /// </summary>
    public Document? Document
    {
        get => this.documentCanvasLayer.Document;

        set
        {
            VerifyAccess();
            this.documentCanvasLayer.Document = value;

            foreach (CanvasView canvasView in this.canvasViews)
            {
                canvasView.CanvasSize = GetCanvasSize();
            }
        }
    }

    private SizeDouble GetCanvasSize()
    {
        Document? document = this.documentCanvasLayer.Document;
        return document is null ? SizeDouble.Zero : new SizeDouble(document.Width, document.Height);
    }

    /// <summary>
    /// The views that show the canvas, in the order they were registered.
    /// </summary>
    public IReadOnlyList<CanvasView> CanvasViews => this.canvasViews;

    /// <summary>
    /// Shows the canvas in <paramref name="canvasView"/>: the view takes the document's size and is
    /// registered with every layer.
    /// </summary>
    public void RegisterView(CanvasView canvasView)
    {
        ArgumentNullException.ThrowIfNull(canvasView);
        VerifyAccess();

        if (this.canvasViews.Contains(canvasView))
        {
            return;
        }

        this.canvasViews.Add(canvasView);
        canvasView.CanvasSize = GetCanvasSize();

        foreach (CanvasLayer canvasLayer in this.canvasLayers)
        {
            canvasLayer.RegisterView(canvasView);
        }
    }

    public void UnregisterView(CanvasView canvasView)
    {
        ArgumentNullException.ThrowIfNull(canvasView);
        VerifyAccess();

        if (this.canvasViews.Remove(canvasView))
        {
            foreach (CanvasLayer canvasLayer in this.canvasLayers)
            {
                canvasLayer.UnregisterView(canvasView);
            }
        }
    }

    /// <summary>
    /// Raised with a view and the canvas area of it that a layer invalidated.
    /// </summary>
    public event EventHandler<ValueEventArgs<(CanvasView canvasView, RectDouble canvasRect)>>? Invalidated;

    private void OnLayerInvalidated(object? sender, ValueEventArgs<(CanvasView canvasView, RectDouble canvasRect)> e)
    {
        this.Invalidated?.Invoke(this, e);
    }

    /// <summary>
    /// Drops what the layers made for the device of <paramref name="canvasView"/> (its device was
    /// lost or replaced).
    /// </summary>
    public void InvalidateDeviceResources(CanvasView canvasView)
    {
        ArgumentNullException.ThrowIfNull(canvasView);
        VerifyAccess();

        foreach (CanvasLayer canvasLayer in this.canvasLayers)
        {
            canvasLayer.InvalidateDeviceResources(canvasView);
        }
    }

    /// <summary>
    /// Renders the layers for <paramref name="canvasView"/> into <paramref name="dc"/> (whose
    /// transform maps canvas coordinates to the view's) within <paramref name="canvasClipRect"/>:
    /// the layers in list order, then the topmost ones in list order.
    /// </summary>
    public void Render(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView)
    {
        ArgumentNullException.ThrowIfNull(dc);
        ArgumentNullException.ThrowIfNull(canvasView);
        VerifyAccess();

        CanvasLayer[] canvasLayers = [.. this.canvasLayers];

        foreach (CanvasLayer canvasLayer in canvasLayers)
        {
            if (!canvasLayer.IsTopMost)
            {
                canvasLayer.Render(dc, canvasClipRect, canvasView);
            }
        }

        foreach (CanvasLayer canvasLayer in canvasLayers)
        {
            if (canvasLayer.IsTopMost)
            {
                canvasLayer.Render(dc, canvasClipRect, canvasView);
            }
        }
    }

    private void OnLayerAdded(CanvasLayer canvasLayer)
    {
        canvasLayer.SetOwner(this);
        canvasLayer.Invalidated += this.layerInvalidatedHandler;

        foreach (CanvasView canvasView in this.canvasViews)
        {
            canvasLayer.RegisterView(canvasView);
        }
    }

    private void OnLayerRemoved(CanvasLayer canvasLayer)
    {
        // The area the layer covered is repainted before it goes.
        canvasLayer.Invalidate();

        foreach (CanvasView canvasView in this.canvasViews)
        {
            canvasLayer.UnregisterView(canvasView);
        }

        canvasLayer.Invalidated -= this.layerInvalidatedHandler;
        canvasLayer.SetOwner(null);
    }

    /// <summary>
    /// The canvas's list of layers: a layer is in at most one canvas, once.
    /// </summary>
    private sealed class LayerCollection
        : Collection<CanvasLayer>
    {
        private readonly DocumentCanvas owner;

        public LayerCollection(DocumentCanvas owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, CanvasLayer item)
        {
            CheckNewItem(item);
            base.InsertItem(index, item);
            this.owner.OnLayerAdded(item);
        }

        protected override void SetItem(int index, CanvasLayer item)
        {
            this.owner.VerifyAccess();
            CanvasLayer oldItem = this[index];

            if (ReferenceEquals(oldItem, item))
            {
                return;
            }

            CheckNewItem(item);
            base.SetItem(index, item);
            this.owner.OnLayerRemoved(oldItem);
            this.owner.OnLayerAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            this.owner.VerifyAccess();
            CanvasLayer oldItem = this[index];
            base.RemoveItem(index);
            this.owner.OnLayerRemoved(oldItem);
        }

        protected override void ClearItems()
        {
            this.owner.VerifyAccess();
            CanvasLayer[] oldItems = [.. this];
            base.ClearItems();

            foreach (CanvasLayer oldItem in oldItems)
            {
                this.owner.OnLayerRemoved(oldItem);
            }
        }

        private void CheckNewItem(CanvasLayer item)
        {
            ArgumentNullException.ThrowIfNull(item);
            this.owner.VerifyAccess();

            if (item.IsDisposed)
            {
                throw new ObjectDisposedException(item.GetType().Name);
            }

            if (item.Owner is not null)
            {
                throw new InvalidOperationException("the layer is already in a canvas");
            }
        }
    }
}
