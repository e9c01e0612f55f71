/*
 * Scaling modes for a point-specular lighting effect, numbered 0 to 5 like InterpolationMode.
 */
namespace PaintDotNet.Direct2D1
{
    public enum PointSpecularScaleMode
        : int
    {
        NearestNeighbor = 0,
        Linear = 1,
        Cubic = 2,
        MultisampleLinear = 3,
        Anisotropic = 4,
        HighQualityCubic = 5,
    }
}
