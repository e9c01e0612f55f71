/*
 * Wraps Direct2D's built-in Gaussian blur from the default catalog. Props maps input 0 and the
 * native property indices 0 to 2, which are the standard deviation, the optimization level and the
 * border mode, so each index must match the native order.
 */
namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's Gaussian blur effect.
/// </summary>
public sealed class GaussianBlurEffect
    : DeviceEffect<GaussianBlurEffect.Props>
{
    public GaussianBlurEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.GaussianBlur;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> StandardDeviation => CreateFloatPropertyAccessor(0);

        public EffectPropertyAccessor<GaussianBlurOptimization> Optimization => CreateEnumPropertyAccessor<GaussianBlurOptimization>(1);

        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(2);
    }
}
