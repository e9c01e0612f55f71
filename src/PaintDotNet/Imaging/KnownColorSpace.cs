namespace PaintDotNet.Imaging;

/// <summary>
/// Specifies a well-known ICC color encoding spaces.
/// </summary>
public enum KnownColorSpace
{
    /// <summary>
    /// This is the standard sRGB color space. This is typically what digital cameras
    /// and many (but not all) inkjet printers use, and what the Web (browsers, etc.) uses.
    /// This is what is used to encode colors for display on the screen.
    /// </summary>
    /// <remarks>
    /// Gamma 2.2, white point D65, red/green/blue/white primaries:
    /// <c>{ 0.64, 0.33 }, { 0.30, 0.60 }, { 0.15, 0.06 }, { 0.3127, 0.3290 }</c>
    /// </remarks>
    Srgb = 0,

    /// <summary>
    /// Per the ICC specification, this is the standard 'linear' sRGB color space.
    /// That is, it is a linear version of the sRGB color space.
    /// </summary>
    /// <remarks>
    /// Linear, white point D65, red/green/blue/white primaries:
    /// <c>{ 0.64, 0.33 }, { 0.30, 0.60 }, { 0.15, 0.06 }, { 0.3127, 0.3290 }</c>
    /// </remarks>
    ScRgb = 1,

    /// <summary>
    /// This is the standard AdobeRGB (1998) color space.
    /// </summary>
    /// <remarks>
    /// Gamma 2.2, white point D65, red/green/blue/white primaries:
    /// <c>{ 0.64, 0.33 }, { 0.20, 0.71 }, { 0.15, 0.06 }, { 0.3127, 0.3290 }</c>
    /// </remarks>
    AdobeRgb = 2,

    /// <summary>
    /// This is the standard Display-P3 color space as defined in SMPTE EG-432-1.
    /// </summary>
    /// <remarks>
    /// Gamma 2.2, white point D65, red/green/blue/white primaries:
    /// <c>{ 0.680, 0.320 }, { 0.265, 0.690 }, { 0.150, 0.060 }, { 0.3127, 0.3290 }</c>
    /// </remarks>
    DisplayP3 = 3,

    /// <summary>
    /// This is the standard ProPhoto RGB color primaries, but with a 1.8 gamma curve.
    /// </summary>
    /// <remarks>
    /// Gamma 1.8, white point D50, red/green/blue/white primaries:
    /// <c>{ 0.7347, 0.2653 }, { 0.1596, 0.8404 }, { 0.0366, 0.0001 }, { 0.3457, 0.3585 }</c>
    /// </remarks>
    ProPhotoRgb = 4,

    /// <summary>
    /// This is the standard Rec.2020 (aka BT. 2020) with a gamma 2.4 transfer curve.
    /// </summary>
    /// <remarks>
    /// Gamma 2.4, white point D65, red/green/blue/white primaries:
    /// <c>{ 0.708, 0.292 }, { 0.170, 0.797 }, { 0.131, 0.046 }, { 0.3127, 0.3290 }</c>
    /// </remarks>
    Rec2020 = 5,
}
