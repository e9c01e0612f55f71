namespace PaintDotNet.DirectWrite;

/// <summary>
/// The kind of alpha texture made from a glyph run analysis; values equal the native DWRITE_TEXTURE_TYPE.
/// Aliased1x1 has one byte per pixel, ClearType3x1 three (one per subpixel).
/// </summary>
public enum GlyphRunAnalysisTextureType
{
    Aliased1x1 = 0,
    ClearType3x1 = 1,
}
