namespace PaintDotNet.Direct2D1;

/// <summary>
/// The sampling of the distant-diffuse lighting effect when it scales its surface; the values are those of <c>D2D1_DISTANTDIFFUSE_SCALE_MODE</c>.
/// </summary>
public enum DistantDiffuseScaleMode
{
    NearestNeighbor = 0,
    Linear = 1,
    Cubic = 2,
    MultiSampleLinear = 3,
    Anisotropic = 4,
    HighQualityCubic = 5,
}
