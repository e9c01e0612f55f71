namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's blend effect: combines two inputs with a selectable blend mode.
/// </summary>
public sealed class BlendEffect
    : DeviceEffect<BlendEffect.Props>
{
    public BlendEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Blend;

        /// <summary>
        /// Input 0 is the destination and input 1 the source; swapping them changes which image
        /// the mode treats as the base.
        /// </summary>
        public EffectInputAccessor Destination => CreateInputAccessor(0);

        public EffectInputAccessor Source => CreateInputAccessor(1);

        public EffectPropertyAccessor<BlendMode> Mode => CreateEnumPropertyAccessor<BlendMode>(0);
    }
}
