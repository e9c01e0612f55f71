/*
 * Tile pixel formats: 32-bit sRGB, half-float scRGB, or float scRGB. Numbering starts at 1, so
 * zero matches no member.
 */
namespace PaintDotNet.Canvas;

internal enum TilePixelFormat
{
    Pbgra32Srgb = 1,
    Prgba64HalfScRgb,
    Prgba128FloatScRgb,
}
