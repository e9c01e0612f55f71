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
    }
}
