namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's temperature and tint effect: temperature and tint, each -1 to 1.
/// </summary>
public sealed class TemperatureAndTintEffect
    : DeviceEffect<TemperatureAndTintEffect.Props>
{
    public TemperatureAndTintEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// Indices 0 and 1 are D2D1_TEMPERATUREANDTINT_PROP_TEMPERATURE and _TINT.
    /// </summary>
    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.TemperatureAndTint;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Temperature => CreateFloatPropertyAccessor(0);

        public EffectPropertyAccessor<float> Tint => CreateFloatPropertyAccessor(1);
    }
}
