using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// The layers of the active document as a vertical strip, the top layer first: each item shows
/// its layer's thumbnail and name, its check box the layer's visibility, and the active layer is
/// the selected item. A click on an item makes its layer the active one. The strip follows the
/// layer list, the layers' changes (thumbnails are redrawn at most once a quarter of a second)
/// and the history, through which the layer functions and their undo change the active layer.
/// </summary>
internal sealed class LayersStrip
    : VerticalImageStrip
{
    private readonly LayersStripListSet layers;
    private readonly HashSet<Layer> staleLayers = [];
    private readonly System.Windows.Forms.Timer updateTimer = new();
    private DocumentWorkspace? docWorkspace;
    private Document? document;

    public LayersStrip()
    {
        this.layers = new LayersStripListSet(this);
        this.updateTimer.Interval = 250;
        this.updateTimer.Tick += (_, _) =>
        {
            this.updateTimer.Stop();
            UpdateItems();
        };

        this.ItemClicked += OnItemClicked;
        this.ItemCheckClicked += OnItemCheckClicked;
    }

    /// <summary>
    /// The workspace whose document's layers are shown; null shows none.
    /// </summary>
    public DocumentWorkspace? DocumentWorkspace
    {
        get => this.docWorkspace;

        set
        {
            if (ReferenceEquals(value, this.docWorkspace))
            {
                return;
            }

            if (this.docWorkspace is not null)
            {
                this.docWorkspace.DocumentChanged -= OnDocumentChanged;
                this.docWorkspace.History.Changed -= OnHistoryChanged;
            }

            this.docWorkspace = value;

            if (value is not null)
            {
                value.DocumentChanged += OnDocumentChanged;
                value.History.Changed += OnHistoryChanged;
            }

            SetDocument(value?.Document);
        }
    }

    private void OnDocumentChanged(object? sender, EventArgs e)
    {
        SetDocument(this.docWorkspace?.Document);
    }

    private void OnHistoryChanged(object? sender, EventArgs e)
    {
        SyncItems();
    }

    private void SetDocument(Document? newDocument)
    {
        if (ReferenceEquals(newDocument, this.document))
        {
            SyncItems();
            return;
        }

        this.document?.Layers.Changed -= OnLayersChanged;
        this.document = newDocument;
        this.document?.Layers.Changed += OnLayersChanged;
        SyncItems();
    }

    private void OnLayersChanged(object? sender, EventArgs e)
    {
        SyncItems();
    }

    private void OnLayerInvalidated(object? sender, EventArgs e)
    {
        if (sender is Layer layer)
        {
            this.staleLayers.Add(layer);

            if (!this.updateTimer.Enabled)
            {
                this.updateTimer.Start();
            }
        }
    }

    /// <summary>
    /// Brings the items in line with the document's layers: the items of removed layers go, new
    /// layers get items, the items take the layers' order (top first), and each item shows its
    /// layer's name, visibility and whether it is the active one.
    /// </summary>
    private void SyncItems()
    {
        IReadOnlyList<Layer> displayOrder = this.document is null
            ? []
            : this.document.Layers.Reverse().ToArray();

        for (int i = this.layers.Count - 1; i >= 0; --i)
        {
            Layer layer = this.layers[i];

            if (!displayOrder.Contains(layer))
            {
                Item item = this.layers.GetItem(layer);
                this.layers.RemoveAt(i);
                RemoveItem(item);
                layer.Invalidated -= OnLayerInvalidated;
                this.staleLayers.Remove(layer);
                item.Image?.Dispose();
            }
        }

        foreach (Layer layer in displayOrder)
        {
            if (!this.layers.Contains(layer))
            {
                Item item = new() { Tag = layer };
                this.layers.Insert(this.layers.Count, layer, item);
                AddItem(item);
                layer.Invalidated += OnLayerInvalidated;
                this.staleLayers.Add(layer);
            }
        }

        for (int i = 0; i < displayOrder.Count; ++i)
        {
            int current = ItemToItemIndex(this.layers.GetItem(displayOrder[i]));

            if (current != i)
            {
                MoveItem(current, i);
            }
        }

        this.layers.SyncOrder(displayOrder.ToArray());
        UpdateItems();
        this.Height = GetPreferredSize(this.Size).Height;
    }

    private void UpdateItems()
    {
        int activeLayerIndex = this.docWorkspace?.ActiveLayerIndex ?? -1;
        int count = this.layers.Count;

        for (int i = 0; i < count; ++i)
        {
            Layer layer = this.layers[i];
            Item item = this.layers.GetItem(layer);
            item.Text = layer.Name;
            item.IsChecked = layer.Visible;
            item.IsSelected = count - 1 - i == activeLayerIndex;

            if (this.staleLayers.Remove(layer) && layer is BitmapLayer bitmapLayer && !bitmapLayer.IsDisposed)
            {
                System.Drawing.Image? oldImage = item.Image;
                item.Image = ImageStripPainter.CreateThumbnail(bitmapLayer.Surface, this.ItemHeight);
                oldImage?.Dispose();
            }
        }
    }

    private void OnItemClicked(object? sender, ValueEventArgs<Item> e)
    {
        if (this.docWorkspace is null || e.Value.Tag is not Layer layer || this.document is null)
        {
            return;
        }

        int layerIndex = this.document.Layers.IndexOf(layer);

        if (layerIndex >= 0 && layerIndex != this.docWorkspace.ActiveLayerIndex)
        {
            this.docWorkspace.ActiveLayerIndex = layerIndex;
            UpdateItems();
        }
    }

    /// <summary>
    /// A click on an item's check box shows or hides its layer. No history memento records a
    /// layer's properties (the layer mementos record new, deleted and moved layers), so this is
    /// not a history step.
    /// </summary>
    private void OnItemCheckClicked(object? sender, ValueEventArgs<Item> e)
    {
        if (e.Value.Tag is Layer layer && !layer.IsDisposed)
        {
            layer.Visible = !layer.Visible;
            UpdateItems();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.DocumentWorkspace = null;
            this.updateTimer.Dispose();
        }

        base.Dispose(disposing);
    }
}
