/*
 * Provides the single converter for Matrix3x2Float properties, tagged PropertyType.Matrix3x2Float,
 * with value copying inherited from the blit base.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Matrix3x2FloatPropertyConverter
    : BlitValuePropertyConverter<Matrix3x2Float>
{
    private static readonly Matrix3x2FloatPropertyConverter instance = new();
    public static EffectPropertyConverter<Matrix3x2Float> Instance => instance;

    private Matrix3x2FloatPropertyConverter()
        : base(PropertyType.Matrix3x2Float)
    {
    }
}
