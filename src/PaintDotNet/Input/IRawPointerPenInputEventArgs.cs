/*
 * Combines raw input history with pen info, and also adds a read-only history list of pen records.
 */
using System.Collections.Generic;

namespace PaintDotNet.Input
{
    internal interface IRawPointerPenInputEventArgs
        : IRawPointerInputEventArgs,
        IRawPointerPenInfoEventArgs
    {
        IReadOnlyList<RawPointerPenInfo> PointerPenInfoHistory { get; }
    }
}
