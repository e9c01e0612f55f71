/*
 * Converts a float RGBA color to a GDI+ Color by scaling each channel by 255, rounding with the
 * given mode and clamping to 0..255. For example, 0.5 gives 127.5, which rounds away from zero to
 * 128, and 1.2 gives 306, which clamps to 255.
 */
using PaintDotNet.Imaging;
using System;
using System.Drawing;

namespace PaintDotNet.Drawing
{
    internal static class ColorRgba128FloatExtensions
    {
        public static Color ToGdipColor(this ColorRgba128Float color, MidpointRounding roundingMode = MidpointRounding.AwayFromZero)
        {
            byte a = Int32Util.ClampToByte((int)MathF.Round(color.a * 255.0f, roundingMode));
            byte r = Int32Util.ClampToByte((int)MathF.Round(color.r * 255.0f, roundingMode));
            byte g = Int32Util.ClampToByte((int)MathF.Round(color.g * 255.0f, roundingMode));
            byte b = Int32Util.ClampToByte((int)MathF.Round(color.b * 255.0f, roundingMode));

            return Color.FromArgb(a, r, g, b);
        }
    }
}
