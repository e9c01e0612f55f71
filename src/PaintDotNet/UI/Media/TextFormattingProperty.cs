namespace PaintDotNet.UI.Media;

/// <summary>
/// The text property a <see cref="TextFormattingStyle"/> sets on a range of a text layout; each
/// one takes a value of its own type (see <see cref="TextFormattingStyle.ValueType"/>).
/// </summary>
public enum TextFormattingProperty
{
    /// <summary>
    /// No property; a style with it is never valid.
    /// </summary>
    Invalid = 0,

    /// <summary>
    /// The brush the text is drawn with (a <see cref="Brush"/>).
    /// </summary>
    ForegroundBrush,

    FontFamilyName,

    FontSize,

    FontStretch,

    FontStyle,

    FontWeight,

    LocaleName,

    HasStrikethrough,

    HasUnderline,

    IsPairKerningEnabled,

    /// <summary>
    /// A caller's own value (a freezable) carried with the range; it changes nothing in the layout.
    /// </summary>
    Custom,

    // Older names of the members above, as callers still use them.
    Foreground = ForegroundBrush,
    Underline = HasUnderline
}
