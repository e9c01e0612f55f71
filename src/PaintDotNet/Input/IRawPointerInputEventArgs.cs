/*
 * Raw pointer info arguments plus a read-only history list of RawPointerInfo records.
 */
using System.Collections.Generic;

namespace PaintDotNet.Input
{
    internal interface IRawPointerInputEventArgs
        : IRawPointerInfoEventArgs
    {
        IReadOnlyList<RawPointerInfo> PointerInfoHistory { get; }
    }
}
