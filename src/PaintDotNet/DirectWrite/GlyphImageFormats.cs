using System;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// The formats a glyph can be drawn from (outlines, color layers, embedded images); values equal the native DWRITE_GLYPH_IMAGE_FORMATS.
/// </summary>
[Flags]
public enum GlyphImageFormats
{
    None = 0,
    TrueType = 0x1,
    Cff = 0x2,
    Colr = 0x4,
    Svg = 0x8,
    Png = 0x10,
    Jpeg = 0x20,
    Tiff = 0x40,
    PremultipliedB8G8R8A8 = 0x80,
    ColrPaintTree = 0x100,
}
