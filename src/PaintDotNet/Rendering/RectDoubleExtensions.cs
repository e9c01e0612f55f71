/*
 * Maps a double rectangle to the integer pixels whose centers it covers, clamped to the
 * RectInt32.LogicallyInfinite range.
 */
namespace PaintDotNet.Rendering;

internal static class RectDoubleExtensions
{
    public static RectInt32 GetPixelBounds(this RectDouble rect)
    {
        // Ceiling with saturation: values below int.MinValue or at or above int.MaxValue clamp to
        // those limits; 2.3 gives 3, -2.3 gives -2, 3.0 stays 3.
        static float CeilingSatF32(float x) => x switch
        {
            < int.MinValue => int.MinValue,
            >= int.MaxValue => int.MaxValue,
            _ => x <= (int)x ? (int)x : (int)x + 1
        };

        // Subtracting half a pixel before rounding up keeps pixels whose centers lie in [left,
        // right): left 1.2 gives 1 and right 3.7 gives 4, so pixels 1 to 3.
        var left = CeilingSatF32((float)rect.Left - 0.5f);
        var top = CeilingSatF32((float)rect.Top - 0.5f);
        var right = CeilingSatF32((float)rect.Right - 0.5f);
        var bottom = CeilingSatF32((float)rect.Bottom - 0.5f);
        var bounds = RectDouble.Intersect(RectDouble.FromEdges(left, top, right, bottom), RectInt32.LogicallyInfinite);
        // Clamped again after the 64-bit cast, so the narrowing to RectInt32 gets bounds inside
        // RectInt32.LogicallyInfinite.
        var result = RectInt64.Intersect((RectInt64)bounds, RectInt32.LogicallyInfinite);
        return (RectInt32)result;
    }
}
