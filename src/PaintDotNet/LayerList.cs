using System;
using System.Collections.ObjectModel;

namespace PaintDotNet;

/// <summary>
/// The layers of a document, bottom first. Every layer has the document's size.
/// </summary>
internal sealed class LayerList
    : Collection<Layer>
{
    private readonly Document owner;

    public LayerList(Document owner)
    {
        this.owner = owner;
    }

    public event EventHandler? Changed;

    /// <summary>
    /// Moves the layer at oldIndex to newIndex; the layers between shift by one.
    /// </summary>
    public void Move(int oldIndex, int newIndex)
    {
        Layer layer = this[oldIndex];
        base.RemoveItem(oldIndex);
        base.InsertItem(newIndex, layer);
        OnChanged();
    }

    public Layer[] ToArray()
    {
        Layer[] array = new Layer[this.Count];
        CopyTo(array, 0);
        return array;
    }

    protected override void InsertItem(int index, Layer item)
    {
        CheckLayer(item);
        base.InsertItem(index, item);
        item.PropertyChanged += OnLayerPropertyChanged;
        OnChanged();
    }

    protected override void SetItem(int index, Layer item)
    {
        CheckLayer(item);
        this[index].PropertyChanged -= OnLayerPropertyChanged;
        base.SetItem(index, item);
        item.PropertyChanged += OnLayerPropertyChanged;
        OnChanged();
    }

    protected override void RemoveItem(int index)
    {
        this[index].PropertyChanged -= OnLayerPropertyChanged;
        base.RemoveItem(index);
        OnChanged();
    }

    protected override void ClearItems()
    {
        foreach (Layer layer in this)
        {
            layer.PropertyChanged -= OnLayerPropertyChanged;
        }

        base.ClearItems();
        OnChanged();
    }

    /// <summary>
    /// A layer's visibility, opacity or blend mode decides how the document composites, so a
    /// change to them invalidates the document's renderers.
    /// </summary>
    private void OnLayerPropertyChanged(object? sender, EventArgs e)
    {
        this.owner.OnRendererInvalidated(DocumentRendererInvalidatedReason.LayerProperties, (Layer?)sender);
    }

    private void CheckLayer(Layer item)
    {
        ArgumentNullException.ThrowIfNull(item);

        if (item.Size != this.owner.Size)
        {
            throw new ArgumentException($"the layer's size ({item.Size}) is not the document's ({this.owner.Size})");
        }
    }

    private void OnChanged()
    {
        this.Changed?.Invoke(this, EventArgs.Empty);
        this.owner.Invalidate(DocumentRendererInvalidatedReason.LayerList, null);
    }
}
