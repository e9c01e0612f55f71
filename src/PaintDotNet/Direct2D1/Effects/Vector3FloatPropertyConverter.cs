/*
 * Provides a single shared converter for Vector3Float that passes the Vector3 property type to
 * BlitValuePropertyConverter.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Vector3FloatPropertyConverter
    : BlitValuePropertyConverter<Vector3Float>
{
    /// <summary>
    /// Typed as the base EffectPropertyConverter&lt;Vector3Float&gt;, so callers see only that
    /// type.
    /// </summary>
    public static EffectPropertyConverter<Vector3Float> Instance => Vector3FloatPropertyConverter.instance;

    private static readonly Vector3FloatPropertyConverter instance = new();

    private Vector3FloatPropertyConverter()
        : base(DeviceEffectPropertyType.Vector3)
    {
    }
}
