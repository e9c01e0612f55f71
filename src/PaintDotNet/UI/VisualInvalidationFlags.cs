using System;

namespace PaintDotNet.UI
{
    /// <summary>
    /// What a change to a visual makes stale: its rendering, its hit-testing, or its placement
    /// (offset, transform, clip) within its parent.
    /// </summary>
    [Flags]
    internal enum VisualInvalidationFlags
    {
        None = 0,
        Render = 1,
        HitTest = 2,
        Placement = 4
    }
}
