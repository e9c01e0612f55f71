/*
 * Combinable modifier flags, one bit each: Control plus Shift is 6.
 */
using System;

namespace PaintDotNet.UI.Input
{
    [Flags]
    internal enum ModifierKeys
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4
    }
}
