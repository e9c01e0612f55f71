/*
 * Wraps a SepiaEffect2 as a GPU adjustment with a single Intensity setting that runs from 0 to 100
 * and defaults to 50. OnCreateOutput builds the effect over the source image and stores it.
 * OnUpdateOutput scales the token's intensity into 0 to 1 and pushes it to that stored effect, so
 * it depends on OnCreateOutput having run first. OnInvalidateDeviceResources releases the effect.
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
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class SepiaGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Null until OnCreateOutput assigns it; OnUpdateOutput dereferences it with the
        /// null-forgiving operator.
        /// </summary>
        private SepiaEffect2? sepiaEffect;

        private enum PropertyNames
        {
            Intensity
        };

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Asks for the working color space and for premultiplied alpha on both input and
            // output.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new Int32Property(
                    PropertyNames.Intensity,
                    50,
                    0,
                    100),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            var configUI = CreateDefaultConfigUI(props);

            // Intensity
            {
                var p = PropertyNames.Intensity;
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SepiaEffect.Intensity.DisplayName"));
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowHeaderLine, false);
            }

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the sepia effect before the base class releases its own resources.
            DisposableUtil.Free(ref sepiaEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            sepiaEffect = new SepiaEffect2(deviceContext);

            sepiaEffect.Properties.Input.Set(Environment.SourceImage);

            // The effect's alpha mode is set to Premultiplied, the same mode that
            // OnInitializeRenderInfo declares for input and output.
            var alphaMode = sepiaEffect.Properties.AlphaMode;
            {
                var newValue = SepiaAlphaMode2.Premultiplied;
                alphaMode.SetValue(in newValue);
            }

            return sepiaEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Every token change yields Invalidate; the tokens are not compared.
            return InspectTokenAction.Invalidate;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int intensity = Token.GetProperty<Int32Property>(PropertyNames.Intensity).Value;

            var intensityProperty = sepiaEffect!.Properties.Intensity;
            // Maps the 0 to 100 integer to 0 to 1 by dividing by 100.0; for example, 50 gives 0.5f
            // and 100 gives 1.0f. Dividing by a double keeps the fraction that integer division
            // would drop.
            float newValue = (float)(intensity / 100.0);
            intensityProperty.SetValue(in newValue);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
