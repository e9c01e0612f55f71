/*
 * Title bar element states as accessibility state bits, each a single bit so several can combine.
 */
using System;

namespace PaintDotNet.SystemLayer
{
    [Flags]
    internal enum TitleBarElementState
        : int
    {
        Unavailable = 0x00000001, // STATE_SYSTEM_UNAVAILABLE
        Focusable = 0x00100000, // STATE_SYSTEM_FOCUSABLE
        Invisible = 0x00008000, // STATE_SYSTEM_INVISIBLE
        OffScreen = 0x00010000, // STATE_SYSTEM_OFFSCREEN
        Pressed = 0x00000008, // STATE_SYSTEM_PRESSED
    }
}
