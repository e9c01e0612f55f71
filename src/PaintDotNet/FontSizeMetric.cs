/*
 * Font size units: points, or a size fixed at 96 DPI.
 */
namespace PaintDotNet;

internal enum FontSizeMetric
{
    Points,
    Fixed96Dpi
}
