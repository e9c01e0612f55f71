/*
 * Maps each libpng color type to the number of samples stored per pixel; any value outside the
 * five listed cases throws.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;

namespace PaintDotNet.Native.LibPng
{
    internal static class LibPngColorTypeExtensions
    {
        public static int GetChannelCount(this LibPngColorType colorType)
        {
            // Palette counts as one channel because each pixel holds a single palette index, not
            // the color it refers to.
            return colorType switch
            {
                LibPngColorType.Gray => 1,
                LibPngColorType.Palette => 1,
                LibPngColorType.GrayAlpha => 2,
                LibPngColorType.Rgb => 3,
                LibPngColorType.RgbAlpha => 4,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(colorType, nameof(colorType)),
            };
        }
    }
}
