/*
 * A list of layers of one pixel type, built on ObjectRefListBase. It serves the typed and untyped
 * IList interfaces and their read-only counterparts from one storage. Every write of a layer
 * (indexer set, Add, Insert) first passes the layer through ValidateLayer. Reads cast the stored
 * object to the interface asked for, and the remaining members forward to the base.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

internal sealed partial class FileTypeLayerList<TPixel>
    : ObjectRefListBase,
    IFileTypeLayerList<TPixel>

    where TPixel : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// The layer size fixed when the list is created.
    /// </summary>
    private readonly SizeInt32 layerSize;

    public FileTypeLayerList(SizeInt32 layerSize)
    {
        this.layerSize = layerSize;
    }

    public new IFileTypeLayer<TPixel> this[int index]
    {
        // Reads cast the stored object with Get<T> to the requested layer interface.
        get => this.Get<IFileTypeLayer<TPixel>>(index);
        // Setting a slot validates the new layer against that slot's index before it replaces the
        // old one.
        set => Set(index, this.ValidateLayer(value, index));
    }

    IFileTypeLayer IList<IFileTypeLayer>.this[int index]
    {
        get => this.Get<IFileTypeLayer>(index);
        // The untyped setter uses the same validation path as the typed one.
        set => Set(index, this.ValidateLayer(value, index));
    }

    IReadOnlyFileTypeLayer<TPixel> IReadOnlyList<IReadOnlyFileTypeLayer<TPixel>>.this[int index] => this.Get<IReadOnlyFileTypeLayer<TPixel>>(index);

    IReadOnlyFileTypeLayer IReadOnlyList<IReadOnlyFileTypeLayer>.this[int index] => this.Get<IReadOnlyFileTypeLayer>(index);

    public new void Add(IFileTypeLayer<TPixel> layer)
    {
        // New layers are validated with index -1, because they do not have a slot yet.
        base.Add(this.ValidateLayer(layer, -1));
    }

    void ICollection<IFileTypeLayer>.Add(IFileTypeLayer layer)
    {
        base.Add(this.ValidateLayer(layer, -1));
    }

    public new bool Contains(IFileTypeLayer<TPixel> layer)
    {
        // Lookups and removals do no validation and compare against the stored objects directly.
        return base.Contains(layer);
    }

    bool ICollection<IFileTypeLayer>.Contains(IFileTypeLayer layer)
    {
        return base.Contains(layer);
    }

    public new void CopyTo(IFileTypeLayer<TPixel>[] array, int arrayIndex)
    {
        base.CopyTo(array, arrayIndex);
    }

    void ICollection<IFileTypeLayer>.CopyTo(IFileTypeLayer[] array, int arrayIndex)
    {
        base.CopyTo(array, arrayIndex);
    }

    public new int IndexOf(IFileTypeLayer<TPixel> layer)
    {
        return base.IndexOf(layer);
    }

    int IList<IFileTypeLayer>.IndexOf(IFileTypeLayer layer)
    {
        return base.IndexOf(layer);
    }

    public new void Insert(int index, IFileTypeLayer<TPixel> layer)
    {
        // Insert also passes -1 to ValidateLayer, not the target index.
        base.Insert(index, this.ValidateLayer(layer, -1));
    }

    void IList<IFileTypeLayer>.Insert(int index, IFileTypeLayer item)
    {
        base.Insert(index, this.ValidateLayer(item, -1));
    }

    public new bool Remove(IFileTypeLayer<TPixel> layer)
    {
        return base.Remove(layer);
    }

    bool ICollection<IFileTypeLayer>.Remove(IFileTypeLayer layer)
    {
        return base.Remove(layer);
    }

    public new IEnumerator<IFileTypeLayer<TPixel>> GetEnumerator()
    {
        // Each enumerator asks the base for the same items, typed as the interface being
        // enumerated.
        return base.GetEnumerator<IFileTypeLayer<TPixel>>();
    }

    IEnumerator<IFileTypeLayer> IEnumerable<IFileTypeLayer>.GetEnumerator()
    {
        return base.GetEnumerator<IFileTypeLayer>();
    }

    IEnumerator<IReadOnlyFileTypeLayer<TPixel>> IEnumerable<IReadOnlyFileTypeLayer<TPixel>>.GetEnumerator()
    {
        return base.GetEnumerator<IReadOnlyFileTypeLayer<TPixel>>();
    }

    IEnumerator<IReadOnlyFileTypeLayer> IEnumerable<IReadOnlyFileTypeLayer>.GetEnumerator()
    {
        return base.GetEnumerator<IReadOnlyFileTypeLayer>();
    }

    /// <summary>
    /// Several collection interfaces each declare RemoveAt, Count, IsReadOnly and Clear. These
    /// explicit members all send them to the single base implementation.
    /// </summary>
    void IList<IFileTypeLayer<TPixel>>.RemoveAt(int index)
    {
        RemoveAt(index);
    }

    int ICollection<IFileTypeLayer<TPixel>>.Count => Count;

    bool ICollection<IFileTypeLayer<TPixel>>.IsReadOnly => IsReadOnly;

    void ICollection<IFileTypeLayer<TPixel>>.Clear()
    {
        Clear();
    }

    void IList<IFileTypeLayer>.RemoveAt(int index)
    {
        RemoveAt(index);
    }

    int ICollection<IFileTypeLayer>.Count => Count;

    bool ICollection<IFileTypeLayer>.IsReadOnly => IsReadOnly;

    void ICollection<IFileTypeLayer>.Clear()
    {
        Clear();
    }

    /// <summary>
    /// The read-only views report the same Count as the writable ones.
    /// </summary>
    int IReadOnlyCollection<IReadOnlyFileTypeLayer<TPixel>>.Count => Count;

    int IReadOnlyCollection<IReadOnlyFileTypeLayer>.Count => Count;
}
