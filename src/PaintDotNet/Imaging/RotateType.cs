/*
 * Rotation: 90 degrees clockwise, 90 degrees counterclockwise, or 180 degrees.
 */
namespace PaintDotNet.Imaging;

internal enum RotateType
{
    Clockwise90,
    CounterClockwise90,
    Rotate180
}
