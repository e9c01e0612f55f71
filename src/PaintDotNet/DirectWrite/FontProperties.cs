/*
 * Describes a font as a value: both names are compared with DirectWriteFactory.FontNameComparer,
 * and weight, stretch, style and decorations are compared exactly, so two instances naming the
 * same font compare equal and hash alike.
 */
using PaintDotNet.Drawing;
using System;
using System.Drawing;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Represents a set of data which can be used to create a font. This includes the font data (such as name and weight), but does not 
/// include the font size. See <see cref="WithSize(float)"/> and <see cref="SizedFontProperties"/> 
/// for including font size as well.
/// </summary>
public sealed class FontProperties
    : IEquatable<FontProperties>
{
    /// <summary>
    /// The name the font was requested by, which can differ from the family name the font engine
    /// reports.
    /// </summary>
    private readonly string displayName;
    private readonly string fontFamilyName;
    private readonly FontWeight weight;
    private readonly FontStretch stretch;
    private readonly FontStyle style;
    private readonly TextDecorations decorations;

    public string DisplayName
    {
        get
        {
            return this.displayName;
        }
    }

    public string FontFamilyName
    {
        get
        {
            return this.fontFamilyName;
        }
    }

    public FontWeight Weight
    {
        get
        {
            return this.weight;
        }
    }

    public FontStretch Stretch
    {
        get
        {
            return this.stretch;
        }
    }

    public FontStyle Style
    {
        get
        {
            return this.style;
        }
    }

    public TextDecorations Decorations
    {
        get
        {
            return this.decorations;
        }
    }

    /// <summary>
    /// Values are stored as given, without validation; only code in this assembly can create
    /// instances.
    /// </summary>
    internal FontProperties(
        string displayName,
        string fontFamilyName,
        FontWeight weight,
        FontStretch stretch,
        FontStyle style,
        TextDecorations decorations)
    {
        this.displayName = displayName;
        this.fontFamilyName = fontFamilyName;
        this.weight = weight;
        this.stretch = stretch;
        this.style = style;
        this.decorations = decorations;
    }

    public override bool Equals(object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// The names go through the same comparer that GetHashCode uses, so equal instances always hash
    /// alike; a difference only in Decorations, such as Underline against None, still makes them
    /// unequal.
    /// </summary>
    public bool Equals(FontProperties? other)
    {
        return other is not null &&
               DirectWriteFactory.FontNameComparer.Equals(displayName, other.displayName) &&
               DirectWriteFactory.FontNameComparer.Equals(fontFamilyName, other.fontFamilyName) &&
               this.weight == other.weight &&
               this.stretch == other.stretch &&
               this.style == other.style &&
               this.decorations == other.decorations;
    }

    public static bool operator ==(FontProperties? a, FontProperties? b) => EquatableUtil.OperatorEquals(a, b);
    public static bool operator !=(FontProperties? a, FontProperties? b) => !(a == b);

    /// <summary>
    /// The names are hashed with the comparer for that same reason; the enum values are cast to int
    /// and mixed in.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            DirectWriteFactory.FontNameComparer.GetHashCode(displayName),
            DirectWriteFactory.FontNameComparer.GetHashCode(fontFamilyName),
            (int)weight,
            (int)stretch,
            (int)style,
            (int)decorations);
    }

    /// <summary>
    /// Pairs these properties with a size in device-independent pixels; this instance is unchanged.
    /// </summary>
    public SizedFontProperties WithSize(float dipSize) => new(this, dipSize);
}
