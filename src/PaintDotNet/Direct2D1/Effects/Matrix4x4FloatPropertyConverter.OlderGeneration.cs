/*
 * Provides the single converter for Matrix4x4Float properties, tagged PropertyType.Matrix4x4Float,
 * with value copying inherited from the blit base.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Matrix4x4FloatPropertyConverter
    : BlitValuePropertyConverter<Matrix4x4Float>
{
    private static readonly Matrix4x4FloatPropertyConverter instance = new();
    public static EffectPropertyConverter<Matrix4x4Float> Instance => instance;

    private Matrix4x4FloatPropertyConverter()
        : base(PropertyType.Matrix4x4Float)
    {
    }
}
