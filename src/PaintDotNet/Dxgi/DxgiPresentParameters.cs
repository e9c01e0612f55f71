/*
 * Groups a span of dirty rectangles with an optional scroll rectangle and offset; it is a ref
 * struct because it holds a span, so it can live only on the stack.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Dxgi;

internal ref struct DxgiPresentParameters
{
    public ReadOnlySpan<RectInt32> DirtyRects { get; set; }

    public RectInt32? ScrollRect { get; set; }

    public Point2Int32? ScrollOffset { get; set; }

    public DxgiPresentParameters(
        ReadOnlySpan<RectInt32> dirtyRects,
        RectInt32? scrollRect = default,
        Point2Int32? scrollOffset = default)
    {
        DirtyRects = dirtyRects;
        ScrollRect = scrollRect;
        ScrollOffset = scrollOffset;
    }
}
