/*
 * Receives the finished output of a SelectionMaskRenderer, wrapped in a Result of mask bitmaps.
 */
using PaintDotNet.Functional;

namespace PaintDotNet.Canvas;

internal interface ISelectionMaskRendererHost
{
    void OnFinishedRendering(SelectionMaskRenderer sender, Result<ISelectionMaskBitmaps> newMaskBitmaps);
}
