/*
 * Pointer enter args: contact, range and first-appearance states, message flags, and screen
 * position.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Input;

internal interface IRawPointerEnterEventArgs
    : IRawPointerEventArgs
{
    bool IsPointerInContact { get; }

    bool IsPointerInRange { get; }

    bool IsPointerNew { get; }

    RawPointerMessageFlags PointerMessageFlags { get; }

    Point2Int32 ScreenPoint { get; }
}
