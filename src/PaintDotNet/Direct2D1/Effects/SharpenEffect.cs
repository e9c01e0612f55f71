namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's sharpen effect: sharpness 0 to 10, and a threshold 0 to 1 below which edges are
/// left alone.
/// </summary>
public sealed class SharpenEffect
    : DeviceEffect<SharpenEffect.Props>
{
    public SharpenEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// Indices 0 and 1 are D2D1_SHARPEN_PROP_SHARPNESS and D2D1_SHARPEN_PROP_THRESHOLD.
    /// </summary>
    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Sharpen;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Sharpness => CreateFloatPropertyAccessor(0);

        public EffectPropertyAccessor<float> Threshold => CreateFloatPropertyAccessor(1);
    }
}
