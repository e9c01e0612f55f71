namespace PaintDotNet.DirectWrite;

/// <summary>
/// The slope of a font face; values equal the native DWRITE_FONT_STYLE.
/// Oblique is the normal face slanted artificially or by design, Italic a face drawn as italic.
/// </summary>
public enum FontStyle
{
    Normal = 0,
    Oblique = 1,
    Italic = 2,
}
