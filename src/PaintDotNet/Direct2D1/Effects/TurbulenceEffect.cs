/*
 * Wraps Direct2D's built-in turbulence effect. Props exposes its seven native properties, indexes
 * 0 through 6, as typed accessors that convert managed values to the native layout.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's turbulence effect: generates Perlin noise (no inputs).
/// </summary>
public sealed class TurbulenceEffect
    : DeviceEffect<TurbulenceEffect.Props>
{
    public TurbulenceEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Turbulence;

        public EffectPropertyAccessor<Vector2Float> Offset => CreateVector2FloatPropertyAccessor(0);

        /// <summary>
        /// SizeFloat is carried natively as a two-float vector, so the converter maps between the
        /// two forms.
        /// </summary>
        public EffectPropertyAccessor<SizeFloat> Size => CreatePropertyAccessor(1, SizeFloatAsVector2FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<Vector2Float> BaseFrequency => CreateVector2FloatPropertyAccessor(2);

        /// <summary>
        /// The number of octaves; the native value is unsigned.
        /// </summary>
        public EffectPropertyAccessor<int> Octaves => CreateInt32AsUInt32PropertyAccessor(3);

        /// <summary>
        /// Seed uses a signed accessor, while Octaves converts to unsigned.
        /// </summary>
        public EffectPropertyAccessor<int> Seed => CreateInt32PropertyAccessor(4);

        public EffectPropertyAccessor<TurbulenceNoise> Noise => CreateEnumPropertyAccessor<TurbulenceNoise>(5);

        public EffectPropertyAccessor<bool> Stitchable => CreateBooleanPropertyAccessor(6);
    }
}
