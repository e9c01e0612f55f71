/*
 * Direction of a window coordinate conversion, between logical and physical units.
 */
namespace PaintDotNet.SystemLayer
{
    internal enum HwndCoordinateConversion
    {
        LogicalToPhysical,
        PhysicalToLogical,
    }
}
