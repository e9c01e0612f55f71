/*
 * Cancellable ICC bitmap source that overlays a document layer. It reports that layer, the bounds
 * it affects, and an optional color profile.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Canvas;

internal interface IDocumentLayerOverlay
    : IIccBitmapSource,
      IObjectRef,
      IIsDisposed,
      ICancellable
{
    Layer Layer { get; }
    RectInt32 AffectedBounds { get; }
    IColorProfile? ColorProfile { get; }
}
