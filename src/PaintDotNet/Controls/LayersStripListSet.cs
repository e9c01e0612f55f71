/*
 * Keeps an ordered list of layers next to a lookup from each layer to its strip item, and exposes
 * that list read-only by index and by enumeration. Insert and RemoveAt change both together, while
 * SyncOrder replaces only the order and leaves the item lookup as it is.
 */
using PaintDotNet.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Controls;

internal sealed class LayersStripListSet
    : IReadOnlyList<Layer>
{
    private readonly LayersStrip layersStrip;
    private readonly ListSet<Layer> layers = [];
    private readonly Dictionary<Layer, VerticalImageStrip.Item> layerToItemMap = [];

    public LayersStripListSet(LayersStrip layersStrip)
    {
        this.layersStrip = layersStrip;
    }

    public int Count => this.layers.Count;

    public Layer this[int layerIndex] => this.layers[layerIndex];

    public int IndexOf(Layer layer) => this.layers.IndexOf(layer);

    public bool Contains(Layer layer) => this.layers.Contains(layer);

    public void Insert(int layerIndex, Layer layer, VerticalImageStrip.Item item)
    {
        this.layers.Insert(layerIndex, layer);
        // Dictionary.Add throws if this layer already has an item.
        this.layerToItemMap.Add(layer, item);
    }

    public void RemoveAt(int layerIndex)
    {
        // The layer is read before it is removed so its map entry can still be found afterwards.
        Layer layer = this.layers[layerIndex];
        this.layers.RemoveAt(layerIndex);
        this.layerToItemMap.Remove(layer);
    }

    public bool ContainsItem(Layer layer) => this.layers.Contains(layer);

    public bool TryGetItem(Layer layer, [NotNullWhen(true)] out VerticalImageStrip.Item? item)
    {
        return this.layerToItemMap.TryGetValue(layer, out item);
    }

    public VerticalImageStrip.Item GetItem(Layer layer)
    {
        // The indexer throws KeyNotFoundException when the layer has no item; TryGetItem is the
        // form that does not throw.
        return this.layerToItemMap[layer];
    }

    public IEnumerable<Layer> Layers => this.layers;

    public void SyncOrder(ICollection<Layer> newOrder)
    {
        this.layers.Clear();
        this.layers.AddRange(newOrder);
    }

    public IEnumerator<Layer> GetEnumerator() => this.layers.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
