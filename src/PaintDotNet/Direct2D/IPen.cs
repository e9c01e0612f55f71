/*
 * Describes a stroke by its width and stroke style, plus a brush obtained for a given drawing
 * context.
 */
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D
{
    public interface IPen
        : IStrokeStyleSource
        , IDirect2DResourceSource
    {
        float StrokeWidth { get; }
        IBrush GetCachedBrush(IDrawingContext dc);
    }
}
