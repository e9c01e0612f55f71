/*
 * Bits telling which optional pen fields are valid, matching the Win32 PEN_MASK values; for
 * example, 0x5 means pressure and X tilt.
 */
using System;

namespace PaintDotNet.Input
{
    [Flags]
    internal enum RawPenMask : uint
    {
        None = 0b0000_0000,

        Pressure = 0b0000_0001,
        Rotation = 0b0000_0010,
        TiltX = 0b0000_0100,
        TiltY = 0b0000_1000,
    }
}
