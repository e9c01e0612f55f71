/*
 * Grays a GDI+ Color by using its ColorBgra32 Intensity for red, green and blue, keeping alpha.
 */
using PaintDotNet.Imaging;
using System.Drawing;

namespace PaintDotNet.Drawing;

internal static class ColorExtensions
{
    public static Color ToGray(this Color color)
    {
        ColorBgra32 cbgra = (ColorBgra32)color;
        byte intensity = cbgra.Intensity;
        return Color.FromArgb(color.A, intensity, intensity, intensity);
    }
}
