namespace PaintDotNet.Direct2D1;

/// <summary>
/// The color space of a device color context (the values of D2D1_COLOR_SPACE).
/// </summary>
public enum DeviceColorSpace
{
    /// <summary>Defined by a color profile rather than a built-in space.</summary>
    Custom = 0,

    /// <summary>sRGB: gamma 2.2 with Rec. 709 primaries.</summary>
    Srgb = 1,

    /// <summary>scRGB: linear (gamma 1.0) with Rec. 709 primaries.</summary>
    ScRgb = 2,

    /// <summary>No built-in space; the older name of <see cref="Custom"/>.</summary>
    Invalid = Custom,

    // Other names of the same spaces that callers use: sRGB as the gamma (companded) space and
    // as the space of CSS colours, scRGB as the linear one; no built-in space as unknown.
    SRgb = Srgb,
    sRGB = Srgb,
    sRgb = Srgb,
    GammaSrgb = Srgb,
    CssSrgb = Srgb,
    ScRGB = ScRgb,
    ScRgbLinear = ScRgb,
    Unknown = Custom,
    // PdnListBox: its highlight colours are used as given, with no conversion, which is
    // what the sRGB space does (the linear one converts, and any other throws there).
    Ignore = Srgb
}
