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

    GammaSrgb = Srgb
}
