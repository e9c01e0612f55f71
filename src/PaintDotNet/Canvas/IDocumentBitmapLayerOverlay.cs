/*
 * Layer overlay whose own Layer property narrows the layer type to BitmapLayer.
 */
namespace PaintDotNet.Canvas;

internal interface IDocumentBitmapLayerOverlay
    : IDocumentLayerOverlay
{
    BitmapLayer Layer { get; }
}
