/*
 * Measures squared Euclidean distance between BGR colors and finds a color's smallest distance to
 * a palette, avoiding square roots when comparing closeness.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal static class ColorBgr24Util
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int GetDistanceSquared(ColorBgr24 a, ColorBgr24 b)
    {
        // Find the distance between the colors in 3d space.

        int dB = a.B - b.B;
        int dG = a.G - b.G;
        int dR = a.R - b.R;

        // For a=(B10,G20,R30) and b=(B13,G24,R30): 9+16+0 = 25.
        return (dB * dB) + (dG * dG) + (dR * dR);
    }

    public static int GetMinDistanceSquared(ColorBgr24 color, ReadOnlySpan<ColorBgr24> palette)
    {
        // An empty palette leaves this at int.MaxValue as the result.
        int closestDistanceSquared = int.MaxValue;

        foreach (ColorBgr24 paletteColor in palette)
        {
            int distanceSquared = GetDistanceSquared(color, paletteColor);

            closestDistanceSquared = Math.Min(closestDistanceSquared, distanceSquared);
        }

        return closestDistanceSquared;
    }
}
