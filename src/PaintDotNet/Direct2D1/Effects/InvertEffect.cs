namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's invert effect: each colour channel becomes 1 minus itself, alpha kept
/// (premultiplied input).
/// </summary>
public sealed class InvertEffect
    : DeviceEffect<InvertEffect.Props>
{
    public InvertEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Invert;

        public EffectInputAccessor Input => CreateInputAccessor(0);
    }
}
