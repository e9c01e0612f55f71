/*
 * Wraps a SharpenEffect as a GPU effect with two settings: Amount, from 0 to 10 with a default of
 * 2, and Threshold, from 0 to 1 with a default of 0. The render info only selects the working
 * color space. OnCreateOutput builds the effect over the source image and keeps it in a field.
 * OnUpdateOutput narrows both token values to float, clamps them and sets the effect's Sharpness
 * and Threshold, which requires OnCreateOutput to have run first. OnInvalidateDeviceResources
 * releases the effect.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class SharpenGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Assigned in OnCreateOutput and dereferenced with the null-forgiving operator in
        /// OnUpdateOutput.
        /// </summary>
        private SharpenEffect? sharpenEffect;

        private enum PropertyNames
        {
            Amount,
            Threshold,
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new DoubleProperty(PropertyNames.Amount, 2, 0, 10),
                new DoubleProperty(PropertyNames.Threshold, 0, 0, 1),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            var configUI = CreateDefaultConfigUI(props);

            // PropertyNames.Amount
            {
                var p = PropertyNames.Amount;
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SharpenEffect.ConfigDialog.SliderLabel"));
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowHeaderLine, false);
            }

            // PropertyNames.Threshold
            {
                var p = PropertyNames.Threshold;
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SharpenEffect.ConfigDialog.Threshold.DisplayName"));
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowHeaderLine, false);
                // Threshold is stored as a value from 0 to 1 but displayed as a percentage.
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowPercentage, true);
            }

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the sharpen effect before the base class releases its own resources.
            DisposableUtil.Free(ref sharpenEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            sharpenEffect = new SharpenEffect(deviceContext);

            sharpenEffect.Properties.Input.Set(Environment.SourceImage);

            return sharpenEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Returns Invalidate for any change, without comparing the old and new tokens.
            return InspectTokenAction.Invalidate;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double amount = Token.GetProperty<DoubleProperty>(PropertyNames.Amount).Value;
            double threshold = Token.GetProperty<DoubleProperty>(PropertyNames.Threshold).Value;

            var sharpnessProperty = sharpenEffect!.Properties.Sharpness;
            // Amount feeds the effect's Sharpness. The clamp uses the same 0 to 10 bounds as the
            // property, so 2 passes through as 2f and any value outside the range is pinned to the
            // nearest bound.
            float sharpness = (float)amount;
            sharpness = float.Clamp(sharpness, 0, 10);
            sharpnessProperty.SetValue(in sharpness);

            var thresholdProperty = sharpenEffect.Properties.Threshold;
            float newThreshold = (float)threshold;
            // Threshold is clamped the same way to 0 to 1; for example, 0.3 stays 0.3f, while 1.2
            // would become 1.
            newThreshold = float.Clamp(newThreshold, 0, 1);
            thresholdProperty.SetValue(in newThreshold);

            // The base update runs only after both effect properties have been set.
            base.OnUpdateOutput(deviceContext);
        }
    }
}
