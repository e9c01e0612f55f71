/*
 * Adjusts highlights, shadows and clarity on the GPU by wrapping a HighlightsAndShadowsEffect.
 * Four settings are defined: three percentages from -100 to 100 and a blur radius. OnCreateOutput
 * builds the effect for the current device context, feeds it the source image and stores it.
 * OnUpdateOutput reads the token, scales the percentages to -1..1 and writes them and the radius
 * into that stored effect, so OnCreateOutput must run first. OnInvalidateDeviceResources releases
 * the effect so it is rebuilt for a new device.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Listed among adjustments rather than effects.
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class HighlightsAndShadowsGpuEffect : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Highlights,
            Shadows,
            Clarity,
            Radius,
        }

        /// <summary>
        /// Created in OnCreateOutput and released in OnInvalidateDeviceResources; null before the
        /// first OnCreateOutput.
        /// </summary>
        private HighlightsAndShadowsEffect? highlightsShadowsEffect;

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Renders in the working color space.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> properties = new List<Property>();

            // Each percentage defaults to 0 and ranges symmetrically from -100 to +100.
            properties.Add(new Int32Property(PropertyNames.Highlights, 0, -100, +100));
            properties.Add(new Int32Property(PropertyNames.Shadows, 0, -100, +100));
            properties.Add(new Int32Property(PropertyNames.Clarity, 0, -100, +100));
            // Radius is passed unscaled as the mask blur radius, defaulting to 1.25 within 0..10.
            properties.Add(new DoubleProperty(PropertyNames.Radius, 1.25, 0.0, 10.0));

            PropertyCollection props = new PropertyCollection(properties);

            return props;
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Highlights, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HighlightsAndShadowsEffect.Highlights.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Highlights, ControlInfoPropertyNames.UseExponentialScale, false);

            configUI.SetPropertyControlValue(PropertyNames.Shadows, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HighlightsAndShadowsEffect.Shadows.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Shadows, ControlInfoPropertyNames.UseExponentialScale, false);

            configUI.SetPropertyControlValue(PropertyNames.Clarity, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HighlightsAndShadowsEffect.Clarity.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Clarity, ControlInfoPropertyNames.UseExponentialScale, false);

            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HighlightsAndShadowsEffect.Radius.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.UseExponentialScale, false);
            // The up/down box steps by whole units while the slider moves by 0.25 or 2.5, a tenth
            // of the large step.
            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.UpDownIncrement, 1.0);
            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.SliderSmallChange, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.SliderLargeChange, 2.5);

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the effect held for the old device before the base class invalidates its
            // own resources.
            DisposableUtil.Free(ref this.highlightsShadowsEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            highlightsShadowsEffect = new HighlightsAndShadowsEffect(deviceContext);
            highlightsShadowsEffect.Properties.Input.Set(Environment.SourceImage, true);
            // Declares the input's gamma as sRGB.
            highlightsShadowsEffect.Properties.InputGamma.SetValue(HighlightsAndShadowsInputGamma.Srgb);
            return highlightsShadowsEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Every token change is treated alike, without comparing the old and new tokens.
            return InspectTokenAction.RenderOnlyIfPreview;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int highlights = Token.GetProperty<Int32Property>(PropertyNames.Highlights).Value;
            int shadows = Token.GetProperty<Int32Property>(PropertyNames.Shadows).Value;
            int clarity = Token.GetProperty<Int32Property>(PropertyNames.Clarity).Value;
            double radius = Token.GetProperty<DoubleProperty>(PropertyNames.Radius).Value;

            // Percentages become fractions computed in double and then narrowed to float; e.g.
            // highlights -40 becomes -0.4f and +100 becomes 1.0f.
            highlightsShadowsEffect!.Properties.Highlights.SetValue((float)(highlights / 100.0));
            highlightsShadowsEffect!.Properties.Shadows.SetValue((float)(shadows / 100.0));
            highlightsShadowsEffect!.Properties.Clarity.SetValue((float)(clarity / 100.0));
            // Radius is only narrowed to float, with no rescaling.
            highlightsShadowsEffect!.Properties.MaskBlurRadius.SetValue((float)radius);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
