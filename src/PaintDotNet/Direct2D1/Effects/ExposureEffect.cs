namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's exposure effect: scales the colour by 2 raised to the exposure value (in stops,
/// -2 to 2).
/// </summary>
public sealed class ExposureEffect
    : DeviceEffect<ExposureEffect.Props>
{
    public ExposureEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// Index 0 is D2D1_EXPOSURE_PROP_EXPOSURE_VALUE.
    /// </summary>
    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Exposure;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> ExposureValue => CreateFloatPropertyAccessor(0);
    }
}
