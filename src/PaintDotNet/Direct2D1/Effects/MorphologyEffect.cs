namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's morphology effect: erodes or dilates its input over a Width x Height box.
/// </summary>
public sealed class MorphologyEffect
    : DeviceEffect<MorphologyEffect.Props>
{
    public MorphologyEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Morphology;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<MorphologyMode> Mode => CreateEnumPropertyAccessor<MorphologyMode>(0);

        /// <summary>
        /// The box size in pixels; the native values are unsigned.
        /// </summary>
        public EffectPropertyAccessor<int> Width => CreateInt32AsUInt32PropertyAccessor(1);

        public EffectPropertyAccessor<int> Height => CreateInt32AsUInt32PropertyAccessor(2);
    }
}
