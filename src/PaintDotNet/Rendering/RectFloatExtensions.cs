using System.Linq;

namespace PaintDotNet.Rendering;

internal static class RectFloatExtensions
{
    /// <summary>
    /// Converts a float-coordinate rectangle to an integer RectInt32 using a Top-Left inclusive rule,
    /// so that the result covers the pixels whose centers lie within the float rectangle.
    /// </summary>
    public static RectInt32 GetPixelBounds(this RectFloat rect)
    {
        // Empty is checked first, so an empty rectangle maps to RectInt32.Empty even if it also
        // reports as infinite.
        if (rect.IsEmpty)
        {
            return RectInt32.Empty;
        }
        else if (rect.IsInfinite)
        {
            // Infinite input skips rounding, which would clamp each edge to the int range on its
            // own.
            return RectInt32.LogicallyInfinite;
        }
        else
        {
            // rect - 0.5f
            // this shifts the bounds to align with pixel centers, so that a tiny bump in either direction
            // is required to include another pixel.
            RectFloat rectM0 = RoundWithTopLeftRule(rect);

            // Clamp the result to the range that a RectInt32 can represent.
            return (RectInt32)RectInt64.Intersect(
                (RectInt64)RectDouble.Intersect(rectM0, RectInt32.LogicallyInfinite),
                RectInt32.LogicallyInfinite);
        }
    }

    private static RectFloat RoundWithTopLeftRule(RectFloat rect)
    {
        // Ceiling that saturates to the int range, so large edges never overflow the int cast.
        static float CeilingSat(float a)
        {
            if (a < int.MinValue)
            {
                return int.MinValue;
            }
            else if (a >= int.MaxValue)
            {
                return int.MaxValue;
            }
            else
            {
                int truncated = (int)a;
                // The cast truncates toward zero, which already gives the ceiling for whole or
                // negative values: -1.3 truncates to -1, and -1.3 <= -1 returns -1. For 2.3,
                // truncation gives 2 and the result is 3.
                if (a <= truncated)
                {
                    return truncated;
                }

                return truncated + 1;
            }
        }

        // "pixel center" top- and left- inclusive
        // so we want Ceiling( Left - 0.5f ) and Ceiling( Top - 0.5f )
        // and then the usual Ceiling( Right - 0.5f ) and Ceiling( Bottom - 0.5f )
        float left = CeilingSat(rect.Left - 0.5f);
        // Example: Left 1.5 gives Ceiling(1.0) = 1, so pixel 1 (center 1.5) is included. Left 1.6
        // gives 2.
        float top = CeilingSat(rect.Top - 0.5f);
        float right = CeilingSat(rect.Right - 0.5f);
        // Right and bottom are exclusive. Right 3.5 gives 3, which excludes pixel 3 (center 3.5).
        // Right 3.6 gives 4.
        float bottom = CeilingSat(rect.Bottom - 0.5f);

        return RectFloat.FromEdges(left, top, right, bottom);
    }
}
