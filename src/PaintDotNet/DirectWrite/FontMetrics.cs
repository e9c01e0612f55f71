namespace PaintDotNet.DirectWrite;

/// <summary>
/// The metrics shared by all glyphs of a font face, in font design units (divide by
/// <see cref="DesignUnitsPerEm"/> and multiply by the em size to get them in pixels). Fields follow
/// the native DWRITE_FONT_METRICS in order and size, as <see cref="DWriteFont.Metrics"/>
/// reinterprets the native struct as this one.
/// </summary>
public readonly struct FontMetrics
{
    private readonly ushort designUnitsPerEm;
    private readonly ushort ascent;
    private readonly ushort descent;
    private readonly short lineGap;
    private readonly ushort capHeight;
    private readonly ushort xHeight;
    private readonly short underlinePosition;
    private readonly ushort underlineThickness;
    private readonly short strikethroughPosition;
    private readonly ushort strikethroughThickness;

    public int DesignUnitsPerEm => this.designUnitsPerEm;

    /// <summary>The distance from the top of the font's characters to the baseline.</summary>
    public int Ascent => this.ascent;

    /// <summary>The distance from the baseline to the bottom of the font's characters.</summary>
    public int Descent => this.descent;

    /// <summary>The recommended extra space between lines; may be negative.</summary>
    public int LineGap => this.lineGap;

    public int CapHeight => this.capHeight;

    public int XHeight => this.xHeight;

    /// <summary>The underline's offset from the baseline; negative is below it.</summary>
    public int UnderlinePosition => this.underlinePosition;

    public int UnderlineThickness => this.underlineThickness;

    /// <summary>The strikethrough's offset from the baseline; positive is above it.</summary>
    public int StrikethroughPosition => this.strikethroughPosition;

    public int StrikethroughThickness => this.strikethroughThickness;
}
