/*
 * Wraps Direct2D's built-in premultiply effect, created through the default built-in effect
 * catalog, with its single image input at index 0.
 */
namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's premultiply effect: converts straight alpha to premultiplied alpha.
/// </summary>
public sealed class PremultiplyEffect
    : DeviceEffect<PremultiplyEffect.Props>
{
    public PremultiplyEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// Chains to the factory-only constructor first, so the effect exists before its input is set.
    /// </summary>
    public PremultiplyEffect(IDeviceEffectFactory factory, IDeviceImage? input)
        : this(factory)
    {
        this.Properties.Input.Set(input);
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Premultiply;

        public EffectInputAccessor Input => CreateInputAccessor(0);
    }
}
