namespace PaintDotNet.Imaging;

/// <summary>
/// Defines the YCrCb subsampling option.
/// </summary>
public enum JpegYCrCbSubsamplingOption
{
    /// <summary>
    /// Default lets the encoder choose. The order differs from the JPEG XR enum.
    /// </summary>
    Default,
    Subsample420,
    Subsample422,
    Subsample444,
    Subsample440,
}
