/*
 * Coordinate space for SVG units: either user space or fractions of the object's bounding box.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgUnitType
        : int
    {
        UserSpaceOnUse = 0,
        ObjectBoundingBox = 1
    }
}
