using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Canvas;

partial class DocumentLayerOverlay
{
    /// <summary>
    /// The overlay covers the whole layer (its size is the layer's); affectedBounds is the part of
    /// it the overlay changes. A null profile means none is attached (IDocumentLayerOverlay).
    /// </summary>
    protected DocumentLayerOverlay(Layer layer, RectInt32 affectedBounds, IColorProfile? colorProfile)
        : base(layer.Size)
    {
        this.layer = layer;
        this.affectedBounds = affectedBounds;
        this.colorProfile = colorProfile!;
    }
}
