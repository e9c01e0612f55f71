using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Brightness and contrast, each -100..100, over PdnBrightnessContrastEffect (which takes them
    /// as -1..1).
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class BrightnessContrastGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private PdnBrightnessContrastEffect? brightnessContrastEffect;

        private enum PropertyNames
        {
            Brightness,
            Contrast
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new Int32Property(PropertyNames.Brightness, 0, -100, 100),
                new Int32Property(PropertyNames.Contrast, 0, -100, 100),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            var configUI = CreateDefaultConfigUI(props);
            configUI.SetPropertyControlValue(PropertyNames.Brightness, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BrightnessAndContrastAdjustment.Brightness"));
            configUI.SetPropertyControlValue(PropertyNames.Contrast, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BrightnessAndContrastAdjustment.Contrast"));
            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.brightnessContrastEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.brightnessContrastEffect = new PdnBrightnessContrastEffect(deviceContext);
            this.brightnessContrastEffect.Properties.Input.Set(Environment.SourceImage);
            this.brightnessContrastEffect.Properties.AlphaMode.SetValue(PdnBrightnessContrastAlphaMode.Premultiplied);
            return this.brightnessContrastEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // -100..100 -> -1..1
            float brightness = Token.GetProperty<Int32Property>(PropertyNames.Brightness).Value / 100.0f;
            float contrast = Token.GetProperty<Int32Property>(PropertyNames.Contrast).Value / 100.0f;
            this.brightnessContrastEffect!.Properties.Brightness.SetValue(brightness);
            this.brightnessContrastEffect.Properties.Contrast.SetValue(contrast);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
