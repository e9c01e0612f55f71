/*
 * Declares nine bitmap interpolation modes, numbered consecutively from 0 through 8.
 */
namespace PaintDotNet.Imaging
{
    public enum BitmapInterpolationMode2
    {
        NearestNeighbor = 0,
        Linear = 1,
        Cubic = 2,
        Fant = 3,
        HighQualityCubic = 4,
        HighQualityLinear = 5,
        Lanczos3 = 6,
        CubicSmooth = 7,
        HighQualityAdaptiveSharp = 8,
    }
}
