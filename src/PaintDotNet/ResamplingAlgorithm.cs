namespace PaintDotNet;

/// <summary>
/// The filter with which <see cref="Surface.FitSurface(ResamplingAlgorithm, Surface)"/> scales one
/// surface onto another.
/// </summary>
public enum ResamplingAlgorithm
{
    NearestNeighbor,
    LinearLowQuality,
    Linear,
    Cubic,
    CubicSmooth,
    Lanczos3,
    Fant,
    SuperSampling,
    AdaptiveFast,
    AdaptiveHighQuality,
}
