using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Effects;

/// <summary>
/// Checks and sample patterns shared by the effect bases and the built-in effects.
/// </summary>
internal static class EffectHelpers
{
    /// <summary>
    /// An effect may render into any known, non-indexed pixel format whose pixels are whole bytes;
    /// throws UnsupportedPixelFormatException otherwise.
    /// </summary>
    public static void ValidateOutputPixelFormat(in PixelFormat pixelFormat)
    {
        ReadOnlyBitmapEffectRenderInfo.VerifyOutputPixelFormat(in pixelFormat);
    }

    /// <summary>
    /// The layers and the selection mask are handed to an effect under the same rule as its output.
    /// </summary>
    public static void ValidateInputPixelFormat(in PixelFormat pixelFormat)
    {
        ReadOnlyBitmapEffectRenderInfo.VerifyOutputPixelFormat(in pixelFormat);
    }

    // The grid is turned by atan(1/2), which puts every sample in its own row and its own column.
    private static readonly float RgssSin = 1f / MathF.Sqrt(5f);
    private static readonly float RgssCos = 2f / MathF.Sqrt(5f);

    /// <summary>
    /// Rotated-grid supersampling at a quality level q takes q x q samples per pixel (one at q = 1).
    /// </summary>
    public static int GetRgssOffsetsCount(int quality)
    {
        if (quality < 1)
        {
            throw new ArgumentOutOfRangeException(nameof(quality));
        }

        return quality * quality;
    }

    /// <summary>
    /// The offset, within the pixel and relative to its centre, of sample index (0 to
    /// GetRgssOffsetsCount(quality) - 1): the centres of a q x q grid over the pixel, rotated about
    /// the pixel's centre.
    /// </summary>
    public static Vector2Float GetRgssOffset(int quality, int index)
    {
        int count = GetRgssOffsetsCount(quality);
        if ((uint)index >= (uint)count)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        float x = ((index % quality) + 0.5f) / quality - 0.5f;
        float y = ((index / quality) + 0.5f) / quality - 0.5f;
        return new Vector2Float(
            (x * RgssCos) - (y * RgssSin),
            (x * RgssSin) + (y * RgssCos));
    }
}
