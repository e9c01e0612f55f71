/*
 * Canvas scale follows either an explicit ratio or a fit to the viewport.
 */
namespace PaintDotNet.Canvas;

internal enum ScaleBasis
{
    Ratio,
    FitToViewport
}
