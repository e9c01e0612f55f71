namespace PaintDotNet.Rendering;

partial struct RectInt32
{
    /// <summary>
    /// Clips <paramref name="srcRect"/>, a source placed in destination coordinates, against
    /// <paramref name="dstBounds"/>. The result gives where the overlap starts in the destination,
    /// where it starts in the source (relative to the source's own origin), and its size; it has
    /// no area when the two do not overlap. A 10x10 source at (-3, 0) on a 100x100 destination
    /// gives destination (0, 0), source (3, 0) and size 7x10.
    /// </summary>
    internal static ClippedRectInt32 Clip(RectInt32 dstBounds, RectInt32 srcRect)
    {
        RectInt32 overlap = Intersect(dstBounds, srcRect);
        if (overlap.IsEmpty)
        {
            return new ClippedRectInt32(dstBounds.Location, default, default);
        }

        return new ClippedRectInt32(
            overlap.Location,
            new Point2Int32(overlap.x - srcRect.x, overlap.y - srcRect.y),
            overlap.Size);
    }
}
