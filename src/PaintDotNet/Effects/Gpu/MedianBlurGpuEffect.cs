using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct3D11;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
#if !PDN_STARTERFRAMEWORK_EFFECTS_BUILD

    internal sealed class MedianBlurGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Radius,
            Percentile,
            Quality,
        }

        public MedianBlurGpuEffect()
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            int maxQuality = Math.Min(9, 32);

            List<Property> props =
            [
                new Int32Property(PropertyNames.Radius, 10, 0, 100),
                new Int32Property(PropertyNames.Percentile, 50, 0, 100),
                new Int32Property(PropertyNames.Quality, 8, 1, maxQuality),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo uiInfo = CreateDefaultConfigUI(props);

            uiInfo.SetPropertyControlValue(
                PropertyNames.Radius,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("MedianEffect.ConfigDialog.RadiusLabel"));

            uiInfo.SetPropertyControlValue(
                PropertyNames.Radius,
                ControlInfoPropertyNames.SliderSmallChangeVisible,
                false);

            uiInfo.SetPropertyControlValue(
                PropertyNames.Percentile,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("MedianEffect.ConfigDialog.PercentileLabel"));

            uiInfo.SetPropertyControlValue(
                PropertyNames.Percentile,
                ControlInfoPropertyNames.SliderSmallChangeVisible,
                false);

            uiInfo.SetPropertyControlValue(
                PropertyNames.Quality,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("MedianBlurEffect.Quality.DisplayName"));

            uiInfo.SetPropertyControlValue(
                PropertyNames.Quality,
                ControlInfoPropertyNames.SliderSmallChangeVisible,
                false);

            return uiInfo;
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.DeviceContextParameters.CreateDeviceFlag |= D3D11CreateDeviceFlag.DisableGpuTimeout;
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;

            base.OnInitializeRenderInfo(renderInfo);
        }

        private MedianBlurEffect? medianEffect;

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.medianEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(
            IDeviceContext deviceContext)
        {
            this.medianEffect = new(deviceContext);
            medianEffect.Properties.Input.Set(Environment.SourceImage);
            medianEffect.Properties.EdgeMode.SetValue(MedianBlurEdgeMode.Clamp);
            medianEffect.Properties.AlphaMode.SetValue(MedianBlurAlphaMode.Premultiplied);
            return this.medianEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken oldToken,
            PropertyBasedEffectConfigToken newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int radiusValue = Token.GetProperty<Int32Property>(PropertyNames.Radius).Value;
            int percentileValue = Token.GetProperty<Int32Property>(PropertyNames.Percentile).Value;
            int qualityValue = Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            this.medianEffect!.Properties.Radius.SetValue(radiusValue);
            this.medianEffect!.Properties.Percentile.SetValue(percentileValue / 100.0f);
            this.medianEffect!.Properties.PrecisionBits.SetValue(qualityValue);

            base.OnUpdateOutput(deviceContext);
        }
    }

#endif
}
