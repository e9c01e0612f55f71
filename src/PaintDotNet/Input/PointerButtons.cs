/*
 * Flag set of pointer buttons with one bit each, from 0x10 up to 0x100, which combine with OR; for
 * example, Left | Right = 0x30.
 */
using System;

namespace PaintDotNet.Input
{
    [Flags]
    internal enum PointerButtons
    {
        None = 0b0000_0000,
        Left = 0b0001_0000,
        Right = 0b0010_0000,
        Middle = 0b0100_0000,
        XButton1 = 0b1000_0000,
        XButton2 = 0b1_0000_0000
    }
}
