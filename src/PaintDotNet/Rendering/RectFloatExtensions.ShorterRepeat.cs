/*
 * Turns a float rectangle into integer pixel bounds, and maps empty and infinite inputs to the
 * matching RectInt32 constants.
 */
using System;

namespace PaintDotNet.Rendering
{
    internal static class RectFloatExtensions
    {
        public static RectInt32 GetPixelBounds(this RectFloat rect)
        {
            if (rect.IsEmpty)
            {
                return RectInt32.Empty;
            }
            else if (rect.IsInfinite)
            {
                return RectInt32.LogicallyInfinite;
            }
            else
            {
                // Left and Top are stepped down one float before rounding, so their halves round
                // down: a left of 2.5 gives 2 and a right of 3.5 gives 4; clamping to
                // LogicallyInfinite in double, then in Int64, keeps the narrowing cast in range.
                return (RectInt32)RectInt64.Intersect(
                    (RectInt64)RectDouble.Intersect(
                        (RectDouble)RectFloat.FromEdges(
                            MathF.Round(MathF.BitDecrement(rect.Left), MidpointRounding.AwayFromZero),
                            MathF.Round(MathF.BitDecrement(rect.Top), MidpointRounding.AwayFromZero),
                            MathF.Round(rect.Right, MidpointRounding.AwayFromZero),
                            MathF.Round(rect.Bottom, MidpointRounding.AwayFromZero)),
                        (RectDouble)RectInt32.LogicallyInfinite),
                    (RectInt64)RectInt32.LogicallyInfinite);
            }
        }
    }
}
