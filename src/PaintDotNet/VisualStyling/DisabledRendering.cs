/*
 * Gives images and single colors the disabled look, for 8-bit BGRA and for 128-bit float RGBA.
 * Each color becomes a gray made from a weighted sum of red, green and blue plus a fixed offset,
 * and its alpha is kept. The region overloads walk each row pointer one pixel at a time and
 * overwrite each pixel with the result of the matching single-color overload.
 */
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.VisualStyling
{
    /// <summary>
    /// Provides utility code for rendering the "disabled" or "enabled but inactive" look.
    /// </summary>
    internal static class DisabledRendering
    {
        public static unsafe void ConvertToDisabled(RegionPtr<ColorBgra32> region)
        {
            for (int y = 0; y < region.Height; ++y)
            {
                ColorBgra32* pRow = region.GetAddressOfRow(y);

                for (int x = 0; x < region.Width; ++x)
                {
                    *pRow = GetDisabledColor(*pRow);
                    pRow++;
                }
            }
        }

        public static ColorBgra32 GetDisabledColor(ColorBgra32 c)
        {
            // The weights sum to 0.5063, so black gives 96.9 and white gives 226.0065. With 0.5
            // added and the truncating byte cast, these become 97 and 226, so 8-bit output always
            // falls in that band.
            double luma = 96.9 + (((c.R * 0.2125) + (c.G * 0.2577) + (c.B * 0.0361)));
            byte luma8 = (byte)Math.Clamp(0.5 + luma, 0, 255);
            return ColorBgra32.FromBgra(luma8, luma8, luma8, c.A);
        }

        public static unsafe void ConvertToDisabled(RegionPtr<ColorRgba128Float> region)
        {
            for (int y = 0; y < region.Height; ++y)
            {
                ColorRgba128Float* pRow = region.GetAddressOfRow(y);

                for (int x = 0; x < region.Width; ++x)
                {
                    *pRow = GetDisabledColor(*pRow);
                    pRow++;
                }
            }
        }

        public static ColorRgba128Float GetDisabledColor(ColorRgba128Float c)
        {
            // With offset 0.38, unit-range channels reach at most 0.8863. The clamp bounds float
            // channels outside 0 to 1. Alpha is copied back after the gray conversion replaces it.
            ColorRgba128Float newColor = (ColorRgba128Float)new ColorGray32Float(Math.Clamp(0.38f + (((c.R * 0.2125f) + (c.G * 0.2577f) + (c.B * 0.0361f))), 0, 1));
            newColor.A = c.A;
            return newColor;
        }
    }
}
