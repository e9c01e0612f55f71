/*
 * Lists the public sampling modes, plus an internal superset whose first six values match them one
 * for one. Because the numbers match, a public value keeps its meaning when cast. Fant (6) and
 * MipmapLinear (7) exist only in the internal enum.
 */
namespace PaintDotNet.Direct2D1
{
    public enum InterpolationMode
        : int
    {
        NearestNeighbor = 0,
        Linear = 1,
        Cubic = 2,
        MultisampleLinear = 3,
        Anisotropic = 4,
        HighQualityCubic = 5,
    }

    internal enum InterpolationModeDefinition
        : int
    {
        NearestNeighbor = 0,
        Linear = 1,
        Cubic = 2,
        MultisampleLinear = 3,
        Anisotropic = 4,
        HighQualityCubic = 5,
        Fant = 6,
        MipmapLinear = 7,
    }
}
