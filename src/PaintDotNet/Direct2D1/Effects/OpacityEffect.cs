namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's opacity effect: multiplies every channel of the (premultiplied) input by the
/// opacity, 0 to 1.
/// </summary>
public sealed class OpacityEffect
    : DeviceEffect<OpacityEffect.Props>
{
    public OpacityEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public OpacityEffect(IDeviceEffectFactory factory, IDeviceImage? input, float opacity)
        : this(factory)
    {
        this.Properties.Input.Set(input);
        this.Properties.Opacity.SetValue(opacity);
    }

    /// <summary>
    /// Index 0 is D2D1_OPACITY_PROP_OPACITY.
    /// </summary>
    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Opacity;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Opacity => CreateFloatPropertyAccessor(0);
    }
}
