namespace PaintDotNet.Native.LibPng;

/// <summary>
/// The PNG colour types (IHDR), as libpng's PNG_COLOR_TYPE_* values: bit 0 palette, bit 1 colour,
/// bit 2 alpha.
/// </summary>
internal enum LibPngColorType
{
    Gray = 0,
    Rgb = 2,
    Palette = 3,
    GrayAlpha = 4,
    RgbAlpha = 6
}
