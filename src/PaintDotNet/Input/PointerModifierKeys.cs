/*
 * Modifier flags using the Win32 MK_SHIFT (0x4) and MK_CONTROL (0x8) bits; Ctrl is an alias of
 * Control.
 */
using System;

namespace PaintDotNet.Input
{
    [Flags]
    internal enum PointerModifierKeys
    {
        None = 0b0000_0000,
        Shift = 0b0000_0100,
        Control = 0b0000_1000,
        Ctrl = Control,
    }
}
