namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's alpha mask effect: multiplies the premultiplied destination (input 0) by the alpha
/// of the mask (input 1).
/// </summary>
public sealed class AlphaMaskEffect
    : DeviceEffect<AlphaMaskEffect.Props>
{
    public AlphaMaskEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.AlphaMask;

        public EffectInputAccessor Destination => CreateInputAccessor(0);

        public EffectInputAccessor Mask => CreateInputAccessor(1);
    }
}
