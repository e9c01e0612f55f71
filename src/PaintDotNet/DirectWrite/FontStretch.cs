namespace PaintDotNet.DirectWrite;

/// <summary>
/// How much a font is stretched from its normal aspect ratio; values equal the native DWRITE_FONT_STRETCH (1 to 9, 5 being normal).
/// </summary>
public enum FontStretch
{
    Undefined = 0,
    UltraCondensed = 1,
    ExtraCondensed = 2,
    Condensed = 3,
    SemiCondensed = 4,
    Normal = 5,
    Medium = 5,
    SemiExpanded = 6,
    Expanded = 7,
    ExtraExpanded = 8,
    UltraExpanded = 9,
}
