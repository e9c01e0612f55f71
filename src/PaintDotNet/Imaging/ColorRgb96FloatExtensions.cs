/*
 * Returns a copy of a float RGB color with each channel clamped into the 0 to 1 range.
 */
using System.Numerics;

namespace PaintDotNet.Imaging;

internal static class ColorRgb96FloatExtensions
{
    public static ColorRgb96Float Clamp(this ColorRgb96Float color) => new(
        float.Clamp(color.R, 0.0f, 1.0f),
        float.Clamp(color.G, 0.0f, 1.0f),
        float.Clamp(color.B, 0.0f, 1.0f));
}
