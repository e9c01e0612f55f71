/*
 * Flag options for compatible targets; None is zero, and GdiCompatible is bit one.
 */
using System;

namespace PaintDotNet.Direct2D
{
    [Flags]
    public enum CompatibleRenderTargetOptions
        : int
    {
        None = 0x0000,
        GdiCompatible = 0x0001,
    }
}
