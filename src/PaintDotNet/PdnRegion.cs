using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet;

/// <summary>
/// A set of whole pixels given by rectangles, as the older effect and surface interfaces take it.
/// Its scans (rectangles that do not overlap, top to bottom and left to right) are worked out when
/// it is made, so they are always at hand.
/// </summary>
public sealed class PdnRegion
    : IDisposable,
      IIsDisposed
{
    private Rectangle[]? scans;

    private PdnRegion(Rectangle[] scans)
    {
        this.scans = scans;
    }

    public static PdnRegion FromRectangles(IEnumerable<RectInt32> rects)
    {
        ArgumentNullException.ThrowIfNull(rects);
        return new PdnRegion(ScansUtil.Union(rects).Select(r => (Rectangle)r).ToArray());
    }

    public static PdnRegion FromRectangles(IEnumerable<Rectangle> rects)
    {
        ArgumentNullException.ThrowIfNull(rects);
        return FromRectangles(rects.Select(r => (RectInt32)r));
    }

    public bool IsDisposed => this.scans is null;

    public RectInt32 GetBoundsInt()
    {
        Rectangle[] scans = Scans;
        return scans.Length == 0
            ? RectInt32.Empty
            : RectInt32.FromEdges(scans.Min(r => r.Left), scans.Min(r => r.Top), scans.Max(r => r.Right), scans.Max(r => r.Bottom));
    }

    /// <summary>
    /// The scans; the caller must not change the array.
    /// </summary>
    public Rectangle[] GetRegionScansReadOnlyInt() => Scans;

    /// <summary>
    /// The scans when they are already worked out (which they always are here), else null.
    /// </summary>
    public Rectangle[]? GetRegionScansReadOnlyIntIfCached() => Scans;

    public PdnRegion Clone() => new PdnRegion(Scans);

    public void Dispose()
    {
        this.scans = null;
    }

    private Rectangle[] Scans => this.scans ?? throw new ObjectDisposedException(nameof(PdnRegion));
}
