namespace PaintDotNet.DirectWrite;

/// <summary>
/// The clockwise rotation of glyphs drawn in vertical or rotated text; values equal the native DWRITE_GLYPH_ORIENTATION_ANGLE.
/// </summary>
public enum GlyphOrientationAngle
{
    Angle0Degrees = 0,
    Angle90Degrees = 1,
    Angle180Degrees = 2,
    Angle270Degrees = 3,
}
