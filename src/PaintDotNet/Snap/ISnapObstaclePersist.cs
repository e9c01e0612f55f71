/*
 * Persisted snap state for an obstacle: its bounds, whether it is snapped and the name of what it
 * snapped to, the edges involved, and the offset. IsDataAvailable reports whether any stored data
 * is present.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Snap;

internal interface ISnapObstaclePersist
{
    bool IsDataAvailable { get; }
    string SnappedToName { get; set; }
    bool IsSnapped { get; set; }
    RectInt32 Bounds { get; set; }
    HorizontalSnapEdge HorizontalEdge { get; set; }
    VerticalSnapEdge VerticalEdge { get; set; }
    Point2Int32 Offset { get; set; }
}
