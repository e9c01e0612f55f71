namespace PaintDotNet.Imaging
{
    /// <summary>
    /// The algorithm used for color quantization.
    /// </summary>
    public enum ColorQuantizationAlgorithm
    {
        /// <summary>
        /// Median Cut Color Quantization
        /// https://en.wikipedia.org/wiki/Median_cut
        /// </summary>
        MedianCut = 0,

        /// <summary>
        /// Octree Color Quantization
        /// </summary>
        Octree = 1,
        // The name the imaging factory's extensions use for the same algorithm: WIC's adaptive
        // palette, which MedianCutWicPaletteBuilder asks for.
        WicAdaptive = MedianCut,
    }
}
