namespace PaintDotNet.Direct2D1;

/// <summary>
/// The sampling of the 2D affine transform effect; the values are those of <c>D2D1_2DAFFINETRANSFORM_INTERPOLATION_MODE</c>.
/// </summary>
public enum AffineTransform2DInterpolationMode
{
    NearestNeighbor = 0,
    Linear = 1,
    Cubic = 2,
    MultiSampleLinear = 3,
    Anisotropic = 4,
    HighQualityCubic = 5,
}
