using System;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

partial class FileTypeLayerList<TPixel>
{
    /// <summary>
    /// A layer may join the list only if it has the list's pixel format and size, and is not in
    /// the list already at another index (index is the slot being set, or -1 for an add or an
    /// insert).
    /// </summary>
    private T ValidateLayer<T>(T layer, int index)
        where T : class, IFileTypeLayer
    {
        ArgumentNullException.ThrowIfNull(layer);

        PixelFormat pixelFormat = default(TPixel).PixelFormat;
        if (layer.PixelFormat != pixelFormat)
        {
            throw new ArgumentException($"The layer's pixel format is {layer.PixelFormat}, but this document's layers are {pixelFormat}", nameof(layer));
        }

        if (layer.Size != this.layerSize)
        {
            throw new ArgumentException($"The layer's size is {layer.Size}, but this document's layers are {this.layerSize}", nameof(layer));
        }

        int existingIndex = base.IndexOf(layer);
        if (existingIndex >= 0 && existingIndex != index)
        {
            throw new ArgumentException("The layer is already in the document", nameof(layer));
        }

        return layer;
    }
}
