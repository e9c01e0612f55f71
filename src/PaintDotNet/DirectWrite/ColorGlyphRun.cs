/*
 * Carries one colour layer of a glyph run as a read-only ref struct: the glyphs, their
 * description, the layer colour, the baseline position, the palette index, the image format and
 * the measuring mode. Being a ref struct, it lives on the stack only and cannot be boxed, stored
 * in a field of a class or captured by a lambda.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectWrite;

internal readonly ref struct ColorGlyphRun
{
    public GlyphRun GlyphRun { get; }
    public GlyphRunDescription GlyphRunDescription { get; }
    public ColorRgba128Float RunColor { get; }
    public float BaselineOriginX { get; }
    public float BaselineOriginY { get; }
    /// <summary>
    /// Built from the two stored floats on every read rather than stored. For example, X = 10 and Y
    /// = 24 give the vector (10, 24).
    /// </summary>
    public Vector2Float BaselineOrigin => new Vector2Float(BaselineOriginX, BaselineOriginY);
    /// <summary>
    /// Passed through exactly as given, with no range check in this type.
    /// </summary>
    public int PaletteIndex { get; }
    public GlyphImageFormats GlyphImageFormat { get; }
    public TextMeasuringMode MeasuringMode { get; }

    internal ColorGlyphRun(
        GlyphRun glyphRun,
        GlyphRunDescription glyphRunDescription,
        ColorRgba128Float runColor,
        float baselineOriginX,
        float baselineOriginY,
        int paletteIndex,
        GlyphImageFormats glyphImageFormat,
        TextMeasuringMode measuringMode)
    {
        GlyphRun = glyphRun;
        GlyphRunDescription = glyphRunDescription;
        RunColor = runColor;
        BaselineOriginX = baselineOriginX;
        BaselineOriginY = baselineOriginY;
        PaletteIndex = paletteIndex;
        GlyphImageFormat = glyphImageFormat;
        MeasuringMode = measuringMode;
    }
}
