using PaintDotNet.Direct2D1.EffectProperties;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's highlights and shadows effect: lifts the shadows and pulls down the highlights
/// (each -1 to 1), with clarity and the radius of the mask that separates them.
/// </summary>
public sealed class HighlightsAndShadowsEffect
    : DeviceEffect<HighlightsAndShadowsEffect.Props>
{
    public HighlightsAndShadowsEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// The indices are those of HighlightsAndShadowsProperty (D2D1_HIGHLIGHTSANDSHADOWS_PROP).
    /// </summary>
    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.HighlightsAndShadows;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Highlights => CreateFloatPropertyAccessor((int)HighlightsAndShadowsProperty.Highlights);

        public EffectPropertyAccessor<float> Shadows => CreateFloatPropertyAccessor((int)HighlightsAndShadowsProperty.Shadows);

        public EffectPropertyAccessor<float> Clarity => CreateFloatPropertyAccessor((int)HighlightsAndShadowsProperty.Clarity);

        public EffectPropertyAccessor<HighlightsAndShadowsInputGamma> InputGamma => CreateEnumPropertyAccessor<HighlightsAndShadowsInputGamma>((int)HighlightsAndShadowsProperty.InputGamma);

        public EffectPropertyAccessor<float> MaskBlurRadius => CreateFloatPropertyAccessor((int)HighlightsAndShadowsProperty.MaskBlurRadius);
    }
}
