namespace PaintDotNet.Imaging;

/// <summary>
/// The values of the EXIF ColorSpace tag (0xA001): sRGB, Adobe RGB, or a colour space described
/// otherwise (usually by an embedded ICC profile). The callers spell the two named spaces in
/// several ways, so each spelling stands here as an alias.
/// </summary>
public enum ExifColorSpace
{
    Srgb = 1,
    sRgb = Srgb,
    SRgb = Srgb,
    sRGB = Srgb,

    AdobeRgb = 2,
    AdobeRGB = AdobeRgb,

    Uncalibrated = 0xFFFF,
}
