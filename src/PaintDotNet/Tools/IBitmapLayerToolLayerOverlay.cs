/*
 * Bitmap layer overlay tied to a transacted tool that exposes the tool's Changes. The generic
 * constraints pair each tool type with its matching changes type.
 */
using PaintDotNet.Canvas;

namespace PaintDotNet.Tools;

internal interface IBitmapLayerToolLayerOverlay<TTool, TChanges>
    : IDocumentBitmapLayerOverlay
    where TTool : TransactedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    TChanges Changes { get; }
}
