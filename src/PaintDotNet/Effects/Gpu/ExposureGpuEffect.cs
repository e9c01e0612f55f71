/*
 * Wraps a Direct2D ExposureEffect as a GPU adjustment with one integer setting. OnCreateOutput
 * builds the effect on the source image. OnUpdateOutput scales the token's integer down by 100 and
 * writes it as the effect's ExposureValue on every change. The exposureEffect field is shared
 * between them and released on device invalidation, so creation must come before updating.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Tagged with the Adjustment category, unlike the other effects shown here.
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class ExposureGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Exposure,
        }

        private PaintDotNet.Direct2D1.Effects.ExposureEffect? exposureEffect;

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Uses the linear form of the working space, unlike the edge-detect and emboss
            // effects.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpaceLinear;

            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new Int32Property(PropertyNames.Exposure,   0, -200, 200),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Exposure, ControlInfoPropertyNames.DisplayName, string.Empty);
            // The empty DisplayName leaves the slider unlabelled, and the two given colors are
            // drawn as a gradient along it.
            configUI.SetPropertyControlValue(PropertyNames.Exposure, ControlInfoPropertyNames.ColorGradientStops, new[] { ColorBgra32.FromUInt32(0xff202020), ColorBgra32.FromUInt32(0xffdfdfdf) });

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.exposureEffect);

            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.exposureEffect = new PaintDotNet.Direct2D1.Effects.ExposureEffect(deviceContext)
            {
                Properties =
                {
                    Input = { Value = Environment.SourceImage },
                }
            };

            return this.exposureEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int exposure = Token.GetProperty<Int32Property>(PropertyNames.Exposure).Value;

            // Dividing by 100d in double before the float cast maps the range to -2.0 through 2.0.
            // For example, 150 becomes 1.5f and -35 becomes -0.35f.
            exposureEffect!.Properties.ExposureValue.SetValue((float)(exposure / 100d));

            base.OnUpdateOutput(deviceContext);
        }
    }
}
