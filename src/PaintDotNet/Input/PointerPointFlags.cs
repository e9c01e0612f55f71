/*
 * Flags on a pointer point; Pressure (0x1) is the only flag besides None.
 */
using System;

namespace PaintDotNet.Input
{
    [Flags]
    internal enum PointerPointFlags
    {
        None = 0b0000_0000,
        Pressure = 0b0000_0001,
    }
}
