/*
 * Applies GPU noise reduction with a user-set radius and strength. It wraps a PdnReduceNoiseEffect
 * whose input is the source image. OnCreateOutput builds that inner effect and returns it as the
 * output. OnUpdateOutput then copies the token's values into it on each settings change.
 * Invalidating device resources frees the inner effect, and the next output creation rebuilds it.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Rendering.Shaders.Effects;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Text;
using Property = PaintDotNet.PropertySystem.Property;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class ReduceNoiseGpuEffect : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// These enum members are the property keys used by the property collection, the UI
        /// configuration and the token reads.
        /// </summary>
        private enum PropertyNames
        {
            Radius,
            Strength,
        }

        /// <summary>
        /// Created in OnCreateOutput and freed on device invalidation; OnUpdateOutput dereferences
        /// it without a null check, so it relies on output creation having run first.
        /// </summary>
        private PdnReduceNoiseEffect? reduceNoiseEffect;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Radius is an integer from 0 to 50 with a default of 10; Strength is a double from
            // 0.0 to 1.0 with a default of 0.4.
            List<PaintDotNet.PropertySystem.Property> props =
            [
                new PaintDotNet.PropertySystem.Int32Property(PropertyNames.Radius, 10, 0, 50),
                new PaintDotNet.PropertySystem.DoubleProperty(PropertyNames.Strength, 0.4, minValue: 0.0, maxValue: 1.0)
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);
            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("ReduceNoise.Radius.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.ShowHeaderLine, false);
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("ReduceNoise.Strength.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.ShowHeaderLine, false);
            // Strength spans only 1.0, so a small step of 0.01 is 1% of its range and a large step
            // of 0.1 is 10%.
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.UpDownIncrement, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.SliderSmallChange, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.SliderLargeChange, 0.1);
            return configUI;
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            // Straight alpha on both input and output matches the Straight AlphaMode set on the
            // inner effect in OnCreateOutput.
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Disposes the inner effect, so the next OnCreateOutput builds a fresh one for the new
            // device context.
            DisposableUtil.Free(ref this.reduceNoiseEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.reduceNoiseEffect = new PdnReduceNoiseEffect(deviceContext);
            this.reduceNoiseEffect.Properties.Input.Set(Environment.SourceImage, invalidate: true);
            this.reduceNoiseEffect.Properties.AlphaMode.SetValue(PdnReduceNoiseAlphaMode.Straight);
            return this.reduceNoiseEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Every settings change only pushes new values into the existing inner effect instead
            // of rebuilding the output.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int radius = Token.GetProperty<PaintDotNet.PropertySystem.Int32Property>(PropertyNames.Radius).Value;
            double strength = Token.GetProperty<PaintDotNet.PropertySystem.DoubleProperty>(PropertyNames.Strength).Value;

            this.reduceNoiseEffect.Properties.Radius.SetValue(radius);
            // The token holds a double, which is narrowed here to the float the inner effect
            // takes, so 0.4 becomes 0.4f.
            this.reduceNoiseEffect.Properties.Strength.SetValue((float)strength);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
