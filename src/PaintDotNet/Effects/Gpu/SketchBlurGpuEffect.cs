/*
 * Wraps the PdnSketchBlurEffect Direct2D effect as a configurable GPU image effect with three
 * settings: radius, percentile and smoothness. The property collection defines their ranges and
 * defaults, and the config UI gives them localized labels and slider-only controls. OnCreateOutput
 * builds the device effect and fixes its input, edge mode, alpha mode and color context.
 * OnUpdateOutput copies the current token values onto that effect, and OnInvalidateDeviceResources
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
    internal sealed class SketchBlurGpuEffect : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Radius,
            Percentile,
            Smoothness,
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Radius is a double from 0 to 100 with a default of 25. Percentile is a whole-number
            // percentage from 0 to 100 with a default of 50. Smoothness runs from 1 to 20 with a
            // default of 3.
            return new PropertyCollection(
            [
                new DoubleProperty(PropertyNames.Radius, 25.0, 0.0, 100.0),
                new Int32Property(PropertyNames.Percentile, 50, 0, 100),
                new Int32Property(PropertyNames.Smoothness, 3, 1, 20),
            ]);
        }

        protected override PaintDotNet.IndirectUI.ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            IndirectUI.ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(
                PropertyNames.Radius,
                IndirectUI.ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("SketchBlurEffect.Radius.DisplayName"));

            // Each of the three properties is shown as a slider alone, with the up-down numeric
            // box turned off.
            configUI.SetPropertyControlValue(
                PropertyNames.Radius,
                IndirectUI.ControlInfoPropertyNames.ShowUpDownControl,
                false);

            configUI.SetPropertyControlValue(
                PropertyNames.Percentile,
                IndirectUI.ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("SketchBlurEffect.Percentile.DisplayName"));

            configUI.SetPropertyControlValue(
                PropertyNames.Percentile,
                IndirectUI.ControlInfoPropertyNames.ShowUpDownControl,
                false);

            configUI.SetPropertyControlValue(
                PropertyNames.Smoothness,
                IndirectUI.ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("SketchBlurEffect.Smoothness.DisplayName"));

            configUI.SetPropertyControlValue(
                PropertyNames.Smoothness,
                IndirectUI.ControlInfoPropertyNames.ShowUpDownControl,
                false);

            return configUI;
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Pixels reach the effect in the working color space with straight, not premultiplied,
            // alpha. This matches the Straight alpha mode set on the device effect in
            // OnCreateOutput.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        /// <summary>
        /// Holds the device-dependent effect between OnCreateOutput and
        /// OnInvalidateDeviceResources. It is null before the first output is created and after the
        /// resources are freed.
        /// </summary>
        private PdnSketchBlurEffect? sketchBlurEffect = null;
        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.sketchBlurEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.sketchBlurEffect = new PdnSketchBlurEffect(deviceContext);
            // The input is the environment's source image. Mirror edge mode and the document's
            // color context are fixed here and are not exposed as settings.
            this.sketchBlurEffect.Properties.Input.Set(Environment.SourceImage);
            this.sketchBlurEffect.Properties.EdgeMode.SetValue(PdnSketchBlurEdgeMode.Mirror);
            this.sketchBlurEffect.Properties.AlphaMode.SetValue(PdnSketchBlurAlphaMode.Straight);
            this.sketchBlurEffect.Properties.InputColorContext.SetValue(Environment.Document.ColorContext);
            return this.sketchBlurEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken? oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Every token change returns UpdateOutput, so new settings reach the existing effect
            // through OnUpdateOutput.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double radius = Token.GetProperty<DoubleProperty>(PropertyNames.Radius).Value;
            int percentile = Token.GetProperty<Int32Property>(PropertyNames.Percentile).Value;
            int smoothness = Token.GetProperty<Int32Property>(PropertyNames.Smoothness).Value;
            // The null-forgiving operator assumes OnCreateOutput has already stored the effect; if
            // it has not, this line throws a NullReferenceException.
            this.sketchBlurEffect!.Properties.Radius.SetValue((float)radius);
            // The integer percentage is mapped to a 0–1 fraction, so 50 becomes 0.5 and 100
            // becomes 1.0.
            this.sketchBlurEffect.Properties.Percentile.SetValue((float)(percentile / 100.0));
            this.sketchBlurEffect.Properties.Smoothness.SetValue(smoothness);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
