using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.VisualStyling;

/// <summary>
/// The checkerboard shown behind transparent pixels: its two colours and its pattern.
/// </summary>
internal static class CheckerboardUtil
{
    /// <summary>
    /// Brightness 0 gives the standard white and light grey squares; toward 1 both darken, to 64 and 32.
    /// </summary>
    public static (SrgbColor lightened, SrgbColor darkend) GetStandardColors(float brightness)
    {
        float t = Math.Clamp(brightness, 0.0f, 1.0f);
        byte light = (byte)MathF.Round(255.0f + ((64.0f - 255.0f) * t));
        byte dark = (byte)MathF.Round(204.0f + ((32.0f - 204.0f) * t));
        return (ColorBgr24.FromBgr(light, light, light), ColorBgr24.FromBgr(dark, dark, dark));
    }

    /// <summary>
    /// Fills the pixels with squares of <paramref name="checkerSize"/> pixels in the standard colours. The pattern is
    /// anchored at (-offsetX, -offsetY), so pieces rendered at neighbouring offsets join into one board.
    /// </summary>
    public static unsafe void Render(int checkerSize, ColorBgr32* pPixels, int pixelsWidth, int pixelsHeight, int stride, int offsetX, int offsetY)
    {
        if (checkerSize <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(checkerSize));
        }

        (SrgbColor lightened, SrgbColor darkend) = GetStandardColors(0.0f);
        ColorBgr32 color1 = lightened;
        ColorBgr32 color2 = darkend;
        for (int y = 0; y < pixelsHeight; ++y)
        {
            ColorBgr32* pRow = (ColorBgr32*)((byte*)pPixels + ((long)y * stride));
            int row = Math.DivRem(y + offsetY, checkerSize, out int rowRemainder);
            row -= rowRemainder < 0 ? 1 : 0;
            for (int x = 0; x < pixelsWidth; ++x)
            {
                int column = Math.DivRem(x + offsetX, checkerSize, out int columnRemainder);
                column -= columnRemainder < 0 ? 1 : 0;
                pRow[x] = ((row + column) & 1) == 0 ? color1 : color2;
            }
        }
    }
}
