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
        OnChanged();
    }

    protected override void SetItem(int index, Layer item)
    {
        CheckLayer(item);
        base.SetItem(index, item);
        OnChanged();
    }

    protected override void RemoveItem(int index)
    {
        base.RemoveItem(index);
        OnChanged();
    }

    protected override void ClearItems()
    {
        base.ClearItems();
        OnChanged();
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
        this.owner.Invalidate();
    }
}
