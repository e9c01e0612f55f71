/*
 * Pointer leave args: contact and range states, message flags, and screen position.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Input;

internal interface IRawPointerLeaveEventArgs
    : IRawPointerEventArgs
{
    bool IsPointerInContact { get; }

    bool IsPointerInRange { get; }

    RawPointerMessageFlags PointerMessageFlags { get; }

    Point2Int32 ScreenPoint { get; }
}
