/*
 * Builds the per-pixel ids that the bitmap source passes to blenders: a row's first id from its
 * absolute y, then one more per pixel across.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Tools.Gradient;

internal static class GradientHelpers
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint GetPixelID(SizeInt32 dstSize, Point2Int32 renderOffset, int y)
    {
        return (uint)(y * dstSize.Width + renderOffset.X + 1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint GetNextPixelID(uint pixelID)
    {
        return pixelID + 1;
    }
}
