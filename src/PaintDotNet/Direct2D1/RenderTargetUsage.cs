/*
 * Usage flags for a render target; setting both flags gives 3.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    public enum RenderTargetUsage
        : int
    {
        None = 0,
        ForceBitmapRemoting = 1,
        GdiCompatible = 2,
    }
}
