namespace PaintDotNet;

/// <summary>
/// The classic PNG save token: the bit depth, and for the indexed depths the quantization
/// algorithm, dither level (0 to 8) and alpha threshold (0 to 255); and whether rows are
/// interlaced.
/// </summary>
internal interface IPngFileTypeSaveToken
    : IFileTypeSaveToken,
      IInternalImpl
{
    PngBitDepth BitDepth { get; set; }

    PngQuantizationAlgorithm QuantizationAlgorithm { get; set; }

    int DitherLevel { get; set; }

    byte AlphaThreshold { get; set; }

    bool Interlaced { get; set; }
}
