namespace PaintDotNet.Imaging
{
    internal sealed partial class HlgToLinearBitmapSource
    {
        private CopyPixelsBufferingSource<ColorRgba128Float> source;
        private readonly float peakLuminance;
        private readonly float sceneReferredSdrWhiteLevelNits;

        /// <summary>The factor from normalized display luminance to SDR white = 1.0.</summary>
        private readonly float gainScale;

        /// <summary>The HLG system gamma less one, for the peak luminance.</summary>
        private readonly float gammaMinusOne;

        private IColorProfile? colorProfile;

        /// <summary>The reciprocal of the HLG curve constant a (0.17883277).</summary>
        private const float InvA = 1.0f / 0.17883277f;
    }
}
