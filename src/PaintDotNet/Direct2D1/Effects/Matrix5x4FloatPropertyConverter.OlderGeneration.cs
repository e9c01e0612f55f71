/*
 * Provides the single converter for Matrix5x4Float properties, tagged PropertyType.Matrix5x4Float,
 * with value copying inherited from the blit base.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Matrix5x4FloatPropertyConverter
    : BlitValuePropertyConverter<Matrix5x4Float>
{
    private static readonly Matrix5x4FloatPropertyConverter instance = new();
    public static EffectPropertyConverter<Matrix5x4Float> Instance => instance;

    private Matrix5x4FloatPropertyConverter()
        : base(PropertyType.Matrix5x4Float)
    {
    }
}
