/*
 * Sets how transforms affect stroke width: Normal scales it, Fixed keeps it, and Hairline draws
 * one pixel wide.
 */
namespace PaintDotNet.Direct2D1
{
    public enum StrokeTransformType
        : int
    {
        Normal = 0,
        Fixed = 1,
        Hairline = 2,
    }
}
