/*
 * Pen state bits matching Win32 PEN_FLAG_BARREL, PEN_FLAG_INVERTED and PEN_FLAG_ERASER; more than
 * one may be set at once.
 */
using System;

namespace PaintDotNet.Input
{
    [Flags]
    internal enum RawPenFlags : uint
    {
        None = 0b0000_0000,
        Barrel = 0b0000_0001,
        Inverted = 0b0000_0010,
        Eraser = 0b0000_0100,
    }
}
