/*
 * Maps the move tool's interpolation setting onto the interpolation mode of the Direct2D affine
 * transform effect. Each member maps to the member with the same name. Any other value, such as an
 * out-of-range integer cast to the enum, throws an invalid enum argument exception rather than
 * falling back to a default.
 */
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Tools.Move;

internal static class MoveToolInterpolationModeExtensions
{
    public static AffineTransform2DInterpolationMode2 ToAffineTransform2DInterpolationMode2(this MoveToolInterpolationMode value)
    {
        // The switch has no default mode, so a new MoveToolInterpolationMode member must get its
        // own arm here or it will throw.
        return value switch
        {
            MoveToolInterpolationMode.NearestNeighbor
                => AffineTransform2DInterpolationMode2.NearestNeighbor,
            MoveToolInterpolationMode.NearestNeighborLinear
                => AffineTransform2DInterpolationMode2.NearestNeighborLinear,
            MoveToolInterpolationMode.Linear
                => AffineTransform2DInterpolationMode2.Linear,
            MoveToolInterpolationMode.MultisampleLinear
                => AffineTransform2DInterpolationMode2.MultisampleLinear,
            MoveToolInterpolationMode.Anisotropic
                => AffineTransform2DInterpolationMode2.Anisotropic,
            MoveToolInterpolationMode.HighQualityCubic
                => AffineTransform2DInterpolationMode2.HighQualityCubic,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(value, nameof(value)),
        };
    }
}
