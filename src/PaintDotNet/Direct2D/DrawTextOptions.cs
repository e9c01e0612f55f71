/*
 * Flag bits for text drawing; None is zero, and the three bits can be combined with OR.
 */
using System;

namespace PaintDotNet.Direct2D
{
    [Flags]
    public enum DrawTextOptions
        : int
    {
        None = 0x00000000,
        NoSnap = 0x00000001,
        Clip = 0x00000002,
        EnableColorFont = 0x00000004,
    }
}
