namespace PaintDotNet.DirectWrite;

/// <summary>
/// How a glyph run analysis antialiases; values equal the native DWRITE_TEXT_ANTIALIAS_MODE.
/// </summary>
public enum GlyphAntialiasMode
{
    ClearType = 0,
    Grayscale = 1,
}
