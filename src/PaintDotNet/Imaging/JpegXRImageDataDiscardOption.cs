namespace PaintDotNet.Imaging;

/// <summary>
/// Indicates the JPEG XR image data discard option.
/// </summary>
public enum JpegXRImageDataDiscardOption
{
    /// <summary>
    /// Values are ordered from least to most data discarded.
    /// </summary>
    None,
    FlexBits,
    HighPass,
    HighPassAndFlexBits,
}
