using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The options of a JPEG save: the quality (0 to 100) and the chroma subsampling.
/// </summary>
public interface IJpegFileTypeSaveOptions
    : IFileTypeSaveOptions
{
    int Quality { get; set; }

    JpegYCrCbSubsamplingOption YCrCbSubsampling { get; set; }
}
