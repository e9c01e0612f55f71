using PaintDotNet.AppModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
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
        Render(checkerSize, lightened, darkend, pPixels, pixelsWidth, pixelsHeight, stride, offsetX, offsetY);
    }

    private static unsafe void Render(int checkerSize, ColorBgr32 color1, ColorBgr32 color2, ColorBgr32* pPixels, int pixelsWidth, int pixelsHeight, int stride, int offsetX, int offsetY)
    {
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

    /// <summary>
    /// The side of a square at multiplier 1, in pixels.
    /// </summary>
    private const int baseCheckerSize = 8;

    /// <summary>
    /// The colours in use: the standard ones at the canvas's checkerboard brightness setting (at
    /// brightness 0 until the settings are loaded).
    /// </summary>
    public static (SrgbColor Color1, SrgbColor Color2) GetColors()
    {
        return AppSettings.IsInitialized
            ? AppSettings.Instance.Canvas.GetCheckerboardColors()
            : GetStandardColors(0.0f);
    }

    /// <summary>
    /// How many base squares (of 8 pixels) wide a square of <paramref name="tileSize"/> is: 1, 2 or 4.
    /// </summary>
    public static int GetCheckerboardSizeMultiplier(CheckerboardTileSize tileSize)
    {
        return tileSize switch
        {
            CheckerboardTileSize.Small => 1,
            CheckerboardTileSize.Medium => 2,
            CheckerboardTileSize.Large => 4,
            _ => throw new ArgumentOutOfRangeException(nameof(tileSize))
        };
    }

    /// <summary>
    /// The side of the smallest bitmap that tiles into the checkerboard: two squares.
    /// </summary>
    public static int GetBitmapLength(int multiplier)
    {
        if (multiplier <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(multiplier));
        }

        return 2 * baseCheckerSize * multiplier;
    }

    /// <summary>
    /// Fills <paramref name="region"/> with squares of <paramref name="multiplier"/> base squares
    /// in the colours in use (<see cref="GetColors"/>), the pattern anchored at -<paramref name="offset"/>.
    /// </summary>
    public static unsafe void Render(int multiplier, RegionPtr<ColorBgr32> region, Point2Int32 offset)
    {
        if (multiplier <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(multiplier));
        }

        (SrgbColor color1, SrgbColor color2) = GetColors();
        Render(baseCheckerSize * multiplier, color1, color2, region.Ptr, region.Width, region.Height, region.Stride, offset.X, offset.Y);
    }
}
