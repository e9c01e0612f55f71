/*
 * Binds a device effect to the built-in white level adjustment effect, with typed accessors for
 * one image input and two float levels.
 */
namespace PaintDotNet.Direct2D1.Effects;

public sealed partial class WhiteLevelAdjustmentEffect
    : DeviceEffect<WhiteLevelAdjustmentEffect.Props>
{
    public WhiteLevelAdjustmentEffect(IDeviceEffectFactory factory)
        : this(factory, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// Chains through the one-argument constructor, which uses BuiltInEffectCatalog.Default, before
    /// setting the input and both levels.
    /// </summary>
    public WhiteLevelAdjustmentEffect(IDeviceEffectFactory factory, IDeviceImage input, float inputWhiteLevel, float outputWhiteLevel)
        : this(factory)
    {
        this.Properties.Input.Set(input);
        this.Properties.InputWhiteLevel.SetValue(in inputWhiteLevel);
        this.Properties.OutputWhiteLevel.SetValue(in outputWhiteLevel);
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.WhiteLevelAdjustment;

        /// <summary>
        /// Input 0 and float property 0 are separate index spaces, and each read calls the create
        /// method anew.
        /// </summary>
        public EffectInputAccessor Input => this.CreateInputAccessor(0);

        public EffectPropertyAccessor<float> InputWhiteLevel => this.CreateFloatPropertyAccessor(0);

        public EffectPropertyAccessor<float> OutputWhiteLevel => this.CreateFloatPropertyAccessor(1);
    }
}
