/*
 * Flags for presenting a window target; RetainContents combined with Immediately gives 3.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    public enum PresentOptions
        : int
    {
        None = 0,
        RetainContents = 1,
        Immediately = 2,
    }
}
