/*
 * Sampling modes for a 3D perspective transform, numbered 0 to 4; unlike InterpolationMode, it has
 * no HighQualityCubic.
 */
namespace PaintDotNet.Direct2D1
{
    public enum PerspectiveTransform3DInterpolationMode
        : int
    {
        NearestNeighbor = 0,
        Linear = 1,
        Cubic = 2,
        MultisampleLinear = 3,
        Anisotropic = 4,
    }
}
