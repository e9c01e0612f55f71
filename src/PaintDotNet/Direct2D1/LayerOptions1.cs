/*
 * Flag options for a layer; setting both flags gives 3.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    public enum LayerOptions1
        : int
    {
        None = 0,
        InitializeFromBackground = 1,
        IgnoreAlpha = 2,
    }
}
