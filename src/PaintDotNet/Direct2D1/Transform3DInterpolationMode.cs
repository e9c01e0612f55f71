/*
 * Sampling modes for 3D transforms, numbered 0 to 4 like InterpolationMode but without
 * HighQualityCubic.
 */
namespace PaintDotNet.Direct2D1
{
    public enum Transform3DInterpolationMode
        : int
    {
        NearestNeighbor = 0,
        Linear = 1,
        Cubic = 2,
        MultisampleLinear = 3,
        Anisotropic = 4,
    }
}
