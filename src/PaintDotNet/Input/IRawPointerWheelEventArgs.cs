/*
 * Raw pointer input arguments for a wheel event, giving its delta and its axis.
 */
namespace PaintDotNet.Input
{
    internal interface IRawPointerWheelEventArgs
        : IRawPointerInputEventArgs
    {
        int WheelDelta { get; }
        PointerWheelDirection WheelDirection { get; }
    }
}
