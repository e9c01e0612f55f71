namespace PaintDotNet.Direct2D1;

/// <summary>
/// The sampling of the DPI compensation effect; the values are those of <c>D2D1_DPICOMPENSATION_INTERPOLATION_MODE</c>.
/// </summary>
public enum DpiCompensationInterpolationMode
{
    NearestNeighbor = 0,
    Linear = 1,
    Cubic = 2,
    MultiSampleLinear = 3,
    Anisotropic = 4,
    HighQualityCubic = 5,
}
