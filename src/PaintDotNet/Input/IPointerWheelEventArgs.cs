/*
 * Pointer input arguments for a wheel turn, giving its axis and its delta.
 */
namespace PaintDotNet.Input
{
    internal interface IPointerWheelEventArgs
        : IPointerInputEventArgs
    {
        PointerWheelDirection WheelDirection { get; }
        int WheelDelta { get; }
    }
}
