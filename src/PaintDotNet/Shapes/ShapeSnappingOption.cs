/*
 * Shape snapping: none, to rectangle corners, or to pixel centers.
 */
namespace PaintDotNet.Shapes;

internal enum ShapeSnappingOption
{
    None,
    RectangleCorners,
    PixelCenters
}
