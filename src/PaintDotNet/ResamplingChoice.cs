/*
 * Resampling algorithms; the values are set explicitly and do not follow declaration order.
 */
namespace PaintDotNet;

internal enum ResamplingChoice
{
    Cubic = 4,
    CubicSmooth = 7,
    Linear = 5,
    LinearLowQuality = 1,
    AdaptiveHighQuality = 8,
    Lanczos3 = 6,
    Fant = 3,
    NearestNeighbor = 0
}
