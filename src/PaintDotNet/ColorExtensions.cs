/*
 * Converts a colour to gray by using ColorBgra32's Intensity for red, green and blue, and keeps
 * its alpha.
 */
using System.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet
{
    internal static class ColorExtensions
    {
        public static Color ToGray(this Color color)
        {
            ColorBgra32 bgra = (ColorBgra32)color;
            byte gray = bgra.Intensity;
            return Color.FromArgb(color.A, gray, gray, gray);
        }
    }
}
