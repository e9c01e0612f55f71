using System.Collections.Generic;
using PaintDotNet.Rendering;

namespace PaintDotNet.Input;

/// <summary>
/// The arguments of a pointer down, update or up message (one type for all three; only the sink
/// method called tells them apart): whether the pointer is the primary one, its position in screen
/// coordinates, and the native pointer infos coalesced into the message.
/// </summary>
internal interface IRawPointerUpdateEventArgs
    : IRawPointerEventArgs
{
    bool IsPointerPrimary { get; }

    /// <summary>
    /// Position in screen coordinates, not relative to any window.
    /// </summary>
    Point2Int32 ScreenPoint { get; }

    IReadOnlyList<RawPointerInfo> PointerInfoHistory { get; }
}
