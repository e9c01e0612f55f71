using System;

namespace PaintDotNet
{
    /// <summary>
    /// Which edges of a control <see cref="LayoutUtility"/> moves onto its container's edges.
    /// </summary>
    [Flags]
    internal enum EdgeSnapOptions
    {
        None = 0,
        SnapLeftEdgeToContainerLeftEdge = 1,
        SnapRightEdgeToContainerRightEdge = 2
    }
}
