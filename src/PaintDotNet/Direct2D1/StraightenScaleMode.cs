namespace PaintDotNet.Direct2D1;

/// <summary>
/// The sampling of the straighten effect; the values are those of
/// <c>D2D1_STRAIGHTEN_SCALE_MODE</c>.
/// </summary>
public enum StraightenScaleMode
{
    NearestNeighbor = 0,
    Linear = 1,
    Cubic = 2,
    MultiSampleLinear = 3,
    Anisotropic = 4,
}
