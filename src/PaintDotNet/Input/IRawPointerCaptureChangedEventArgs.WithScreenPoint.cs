/*
 * Pointer capture change args with the capturing window, pointer info and screen point.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Input;

internal interface IRawPointerCaptureChangedEventArgs
    : IRawPointerEventArgs
{
    nint CapturingHwnd { get; }

    RawPointerInfo PointerInfo { get; }

    Point2Int32 ScreenPoint { get; }
}
