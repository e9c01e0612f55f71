using PaintDotNet.Rendering;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// One point of a brush stroke as the pointer gave it: where (in canvas coordinates) and how hard
    /// (pen pressure from 0 to 1; 1 for a mouse, or when pressure is turned off).
    /// </summary>
    internal readonly record struct BrushInputPoint(Point2Double Position, double Pressure);
}
