namespace PaintDotNet.Imaging;

internal sealed partial class PQToLinearBitmapSource
{
    private CopyPixelsBufferingSource<ColorRgba128Float> source;
    private readonly float sceneReferredSdrWhiteLevelNits;

    /// <summary>The factor from PQ's absolute luminance (1.0 = 10000 nits) to SDR white = 1.0.</summary>
    private readonly float luminanceScale;

    private IColorProfile? colorProfile;
    private IColorContext? colorContext;
}
