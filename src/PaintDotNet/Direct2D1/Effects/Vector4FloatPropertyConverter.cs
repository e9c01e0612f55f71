/*
 * Provides a single shared converter for Vector4Float that passes the Vector4 property type to
 * BlitValuePropertyConverter.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Vector4FloatPropertyConverter
    : BlitValuePropertyConverter<Vector4Float>
{
    /// <summary>
    /// Typed as the base EffectPropertyConverter&lt;Vector4Float&gt;, so callers see only that
    /// type.
    /// </summary>
    public static EffectPropertyConverter<Vector4Float> Instance => Vector4FloatPropertyConverter.instance;

    private static readonly Vector4FloatPropertyConverter instance = new();

    private Vector4FloatPropertyConverter()
        : base(DeviceEffectPropertyType.Vector4)
    {
    }
}
