using PaintDotNet.Imaging;

namespace PaintDotNet;

/// <summary>
/// The classic JPEG save token: the quality (0 to 100) and the chroma subsampling.
/// </summary>
internal interface IJpegFileTypeSaveToken
    : IFileTypeSaveToken
{
    int Quality { get; set; }

    JpegYCrCbSubsamplingOption YCrCbSubsampling { get; set; }
}
