namespace PaintDotNet.Imaging;

/// <summary>
/// Indicates the JPEG XR chroma subsampling option.
/// </summary>
public enum JpegXRChromaSubsamplingOption
{
    Subsample444,
    Subsample422,
    Subsample420,
    /// <summary>
    /// 4:0:0 keeps no chroma, so the image is grayscale.
    /// </summary>
    Subsample400,
}
