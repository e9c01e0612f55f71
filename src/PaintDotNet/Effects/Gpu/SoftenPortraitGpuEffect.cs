/*
 * Exposes the PdnSoftenPortraitEffect Direct2D effect as a GPU image effect with softness,
 * lighting and warmth settings. The property collection sets their ranges, and the config UI
 * labels them and shows sliders only, with softness at one decimal place. OnCreateOutput creates
 * the device effect, feeds it the source image and sets straight alpha. OnUpdateOutput converts
 * the token values and writes them to that effect on each change, and OnInvalidateDeviceResources
 * disposes it.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel.SnapPoints;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Effects.Settings;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using D2DUtil = PaintDotNet.Direct2D1.D2DUtil;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class SoftenPortraitGpuEffect : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Softness,
            Lighting,
            Warmth,
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Input and output use straight alpha in the working color space, consistent with the
            // Straight alpha mode chosen for the device effect in OnCreateOutput.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Softness is a double in 0–10 with a default of 5. Lighting is an integer from −20 to
            // 20 with a default of 0. Warmth is an integer in 0–20 with a default of 10.
            return new PropertyCollection(
            [
                new DoubleProperty(PropertyNames.Softness, 5.0, 0.0, 10.0),
                new Int32Property(PropertyNames.Lighting, 0, -20, 20),
                new Int32Property(PropertyNames.Warmth, 10, 0, 20),
            ]);
        }

        protected override PaintDotNet.IndirectUI.ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            IndirectUI.ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(
                PropertyNames.Softness,
                IndirectUI.ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("SoftenPortraitEffect.ConfigDialog.SoftnessLabel"));

            configUI.SetPropertyControlValue(
                PropertyNames.Softness,
                IndirectUI.ControlInfoPropertyNames.ShowUpDownControl,
                false);

            // Softness is displayed with one decimal place, for example 5.0, since it is the only
            // double among the three settings.
            configUI.SetPropertyControlValue(
                PropertyNames.Softness,
                IndirectUI.ControlInfoPropertyNames.DecimalPlaces,
                1);

            configUI.SetPropertyControlValue(
                PropertyNames.Lighting,
                IndirectUI.ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("SoftenPortraitEffect.ConfigDialog.LightingLabel"));

            configUI.SetPropertyControlValue(
                PropertyNames.Lighting,
                IndirectUI.ControlInfoPropertyNames.ShowUpDownControl,
                false);

            configUI.SetPropertyControlValue(
                PropertyNames.Warmth,
                IndirectUI.ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("SoftenPortraitEffect.ConfigDialog.WarmthLabel"));

            configUI.SetPropertyControlValue(
                PropertyNames.Warmth,
                IndirectUI.ControlInfoPropertyNames.ShowUpDownControl,
                false);

            return configUI;
        }

        /// <summary>
        /// Created in OnCreateOutput and freed in OnInvalidateDeviceResources. OnUpdateOutput
        /// dereferences it without a null check, so it must exist before any update.
        /// </summary>
        private PdnSoftenPortraitEffect? softenPortraitEffect = null;

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.softenPortraitEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.softenPortraitEffect = new PdnSoftenPortraitEffect(deviceContext);
            this.softenPortraitEffect.Properties.Input.Set(Environment.SourceImage);
            // Only the input and alpha mode are set at creation; the three tunable values arrive
            // later through OnUpdateOutput.
            this.softenPortraitEffect.Properties.AlphaMode.SetValue(PdnSoftenPortraitAlphaMode.Straight);
            return this.softenPortraitEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken? oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Any token change leads to UpdateOutput, so the existing device effect just receives
            // the new values.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double softness = Token.GetProperty<DoubleProperty>(PropertyNames.Softness).Value;
            int lighting = Token.GetProperty<Int32Property>(PropertyNames.Lighting).Value;
            int warmth = Token.GetProperty<Int32Property>(PropertyNames.Warmth).Value;
            this.softenPortraitEffect!.Properties.Softness.SetValue((float)softness);
            // Lighting and warmth are integer percentages turned into fractions. Lighting's −20…20
            // range becomes −0.2…0.2, and the default warmth of 10 becomes 0.1; softness above is
            // passed through unchanged apart from the float cast.
            this.softenPortraitEffect.Properties.Lighting.SetValue((float)(lighting / 100d));
            this.softenPortraitEffect.Properties.Warmth.SetValue((float)(warmth / 100d));
            base.OnUpdateOutput(deviceContext);
        }
    }
}
