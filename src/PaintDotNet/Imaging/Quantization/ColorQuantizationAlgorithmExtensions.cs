/*
 * Maps each quantization algorithm value to a new palette builder; any other value throws an
 * invalid-enum exception.
 */
namespace PaintDotNet.Imaging.Quantization;

internal static class ColorQuantizationAlgorithmExtensions
{
    public static IPaletteBuilder Create(this ColorQuantizationAlgorithm algorithm)
    {
        // Every call constructs a fresh builder, so callers never share one instance.
        return algorithm switch
        {
            ColorQuantizationAlgorithm.MedianCut => new MedianCutWicPaletteBuilder(),
            ColorQuantizationAlgorithm.Octree => new OctreePaletteBuilder(),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(algorithm, nameof(algorithm)),
        };
    }
}
