/*
 * Brush that paints with a gradient stop collection.
 */
namespace PaintDotNet.Direct2D1
{
    public interface IGradientBrush
        : IBrush
    {
        IGradientStopCollection GradientStopCollection { get; }
    }
}
