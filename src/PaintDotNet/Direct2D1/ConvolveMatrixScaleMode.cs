namespace PaintDotNet.Direct2D1;

/// <summary>
/// The sampling of the convolve matrix effect when it scales its kernel; the values are those of <c>D2D1_CONVOLVEMATRIX_SCALE_MODE</c>.
/// </summary>
public enum ConvolveMatrixScaleMode
{
    NearestNeighbor = 0,
    Linear = 1,
    Cubic = 2,
    MultiSampleLinear = 3,
    Anisotropic = 4,
    HighQualityCubic = 5,
}
