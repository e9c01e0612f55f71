/*
 * Flags for app bar behaviour; each value is a distinct bit, so AutoHide and AlwaysOnTop can be
 * combined.
 */
using System;

namespace PaintDotNet.SystemLayer
{
    [Flags]
    internal enum AppBarState
    {
        AutoHide = 1,
        AlwaysOnTop = 2
    }
}
