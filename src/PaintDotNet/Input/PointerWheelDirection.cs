/*
 * Wheel axis; Vertical is 0, so it is the default value.
 */
namespace PaintDotNet.Input
{
    internal enum PointerWheelDirection
    {
        Vertical,
        Horizontal
    }
}
