using PaintDotNet.Rendering;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// One stamp of a brush along a stroke: where its centre is, and how large it is relative to
    /// the brush size (the pen pressure at that point).
    /// </summary>
    internal readonly record struct BrushStrokeSample(Point2Double Center, double Scale);
}
