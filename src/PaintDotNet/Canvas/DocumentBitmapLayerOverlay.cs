/*
 * Specializes the document layer overlay for bitmap layers by passing the layer, affected bounds
 * and optional color profile to the base and re-exposing Layer typed as BitmapLayer.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Canvas;

internal abstract class DocumentBitmapLayerOverlay
    : DocumentLayerOverlay,
      IDocumentBitmapLayerOverlay
{
    protected DocumentBitmapLayerOverlay(
        BitmapLayer layer,
        RectInt32 affectedBounds,
        IColorProfile? colorProfile)
        : base(layer, affectedBounds, colorProfile)
    {
    }

    /// <summary>
    /// The cast holds because the constructor accepts only a BitmapLayer.
    /// </summary>
    public new BitmapLayer Layer => (BitmapLayer)base.Layer;
}
