/*
 * JPEG chroma subsampling choices, with Default leaving the choice unspecified.
 */
namespace PaintDotNet.Imaging;

public enum JpegYCrCbSubsamplingOption : byte
{
    Default,
    Subsample420,
    Subsample422,
    Subsample444
}
