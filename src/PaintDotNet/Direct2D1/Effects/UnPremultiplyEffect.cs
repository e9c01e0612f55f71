namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's unpremultiply effect: converts premultiplied alpha to straight alpha.
/// </summary>
public sealed class UnPremultiplyEffect
    : DeviceEffect<UnPremultiplyEffect.Props>
{
    public UnPremultiplyEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.UnPremultiply;

        public EffectInputAccessor Input => CreateInputAccessor(0);
    }
}
