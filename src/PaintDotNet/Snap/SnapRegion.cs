/*
 * Whether snapping happens inside or outside an obstacle.
 */
namespace PaintDotNet.Snap;

internal enum SnapRegion
{
    Interior = 0,
    Exterior = 1
}
