using ExtendMode = PaintDotNet.Direct2D1.ExtendMode;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Values follow the order of the built-in affine transform interpolation modes; keep numbers
    /// stable because they are passed as raw values.
    /// </summary>
    internal enum AffineTransform2DInterpolationMode2
    {
        NearestNeighbor = 0,
        Linear = 1,
        Cubic = 2,
        Multisample4x = 3,
        Anisotropic = 4,
        HighQualityCubic = 5,
        NearestNeighborUpLinearDown = 6,
        NearestNeighborUpLinearMultisample4xDown = 7,
        LinearMultisample4x = 8,
        Multisample16x = 9,
        LinearMultisample16x = 10,

        // The older names the move tool's modes map onto: nearest neighbor when enlarging and linear
        // when reducing, and the linear filter over four samples (Direct2D's multisample linear).
        NearestNeighborLinear = NearestNeighborUpLinearDown,
        MultisampleLinear = Multisample4x
    }
}
