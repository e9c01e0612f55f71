/*
 * Independent app bar flags, so auto-hide and always-on-top can be combined.
 */
using System;

namespace PaintDotNet.Shell
{
    [Flags]
    internal enum AppBarState
    {
        AutoHide = 0x1,
        AlwaysOnTop = 0x2
    }
}
