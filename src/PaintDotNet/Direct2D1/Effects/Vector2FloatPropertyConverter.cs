/*
 * Provides a single shared converter for Vector2Float that passes the Vector2 property type to
 * BlitValuePropertyConverter.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Vector2FloatPropertyConverter
    : BlitValuePropertyConverter<Vector2Float>
{
    /// <summary>
    /// Typed as the base EffectPropertyConverter&lt;Vector2Float&gt;, so callers see only that
    /// type.
    /// </summary>
    public static EffectPropertyConverter<Vector2Float> Instance => Vector2FloatPropertyConverter.instance;

    private static readonly Vector2FloatPropertyConverter instance = new();

    private Vector2FloatPropertyConverter()
        : base(DeviceEffectPropertyType.Vector2)
    {
    }
}
