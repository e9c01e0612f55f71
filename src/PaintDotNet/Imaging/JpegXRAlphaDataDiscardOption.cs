namespace PaintDotNet.Imaging;

/// <summary>
/// Indicates the JPEG XR alpha channel data discard option.
/// </summary>
public enum JpegXRAlphaDataDiscardOption
{
    None,
    FlexBits,
    HighPass,
    HighPassAndFlexBits,
    /// <summary>
    /// Only alpha has All; JpegXRImageDataDiscardOption stops at HighPassAndFlexBits.
    /// </summary>
    All,
}
