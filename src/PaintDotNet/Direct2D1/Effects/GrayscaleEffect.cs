namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's grayscale effect: replaces the colour of each pixel by its luminance, keeping alpha.
/// It has one input and no properties of its own.
/// </summary>
public sealed class GrayscaleEffect
    : DeviceEffect<GrayscaleEffect.Props>
{
    public GrayscaleEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public GrayscaleEffect(IDeviceEffectFactory factory, IDeviceImage? input)
        : this(factory)
    {
        this.Properties.Input.Set(input);
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Grayscale;

        public EffectInputAccessor Input => CreateInputAccessor(0);
    }
}
