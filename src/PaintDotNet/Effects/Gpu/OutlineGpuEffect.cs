/*
 * Provides an outline image effect that runs on the GPU, with three integer settings: thickness,
 * intensity and quality. The property collection sets their defaults and ranges, the config UI
 * gives them labels, and the render info asks for straight alpha in the working color space.
 * OnCreateOutput builds a PdnOutlineEffect bound to the source image and keeps it in a field.
 * OnUpdateOutput then copies the current token values into that effect, so the output must be
 * created before it is updated. The field is freed when device resources are invalidated.
 */
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Numerics;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class OutlineGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Holds the device-bound effect from OnCreateOutput until OnUpdateOutput uses it; it is
        /// null until the output has been created.
        /// </summary>
        private PdnOutlineEffect? outlineEffect;
        private enum PropertyNames
        {
            Thickness,
            Intensity,
            Quality
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Ranges: thickness runs from 1 to 70 with a default of 3, intensity from 0 to 100
            // with a default of 50, and quality from 1 to 9 with a default of 8.
            return new(
            [
                new Int32Property(PropertyNames.Thickness, 3, 1, 70),
                new Int32Property(PropertyNames.Intensity, 50, 0, 100),
                new Int32Property(PropertyNames.Quality, 8, 1, Math.Min(9, 32))
            ]);
        }
        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Thickness, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("OutlineEffect.ConfigDialog.ThicknessLabel"));
            configUI.SetPropertyControlValue(PropertyNames.Thickness, ControlInfoPropertyNames.ShowHeaderLine, false);

            configUI.SetPropertyControlValue(PropertyNames.Intensity, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("OutlineEffect.ConfigDialog.IntensityLabel"));
            configUI.SetPropertyControlValue(PropertyNames.Intensity, ControlInfoPropertyNames.ShowHeaderLine, false);

            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MedianBlurEffect.Quality.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.ShowHeaderLine, false);

            return configUI;
        }
        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }
        protected override void OnInvalidateDeviceResources()
        {
            // Frees the effect tied to the old device before the base class runs, so the next
            // output creation starts with a new instance.
            DisposableUtil.Free(ref outlineEffect);
            base.OnInvalidateDeviceResources();
        }
        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            outlineEffect = new PdnOutlineEffect(deviceContext);
            // The input is the source image, and straight alpha matches the straight input and
            // output alpha modes set in OnInitializeRenderInfo.
            outlineEffect.Properties.Input.Set(Environment.SourceImage, true);
            outlineEffect.Properties.EdgeMode.SetValue(PdnOutlineEdgeMode.Clamp);
            outlineEffect.Properties.AlphaMode.SetValue(PdnOutlineAlphaMode.Straight);
            return outlineEffect;
        }
        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Any token change, whatever property changed, asks for the output to be rebuilt
            // rather than only updated.
            return InspectTokenAction.RecreateOutput;
        }
        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int thickness = Token.GetProperty<Int32Property>(PropertyNames.Thickness).Value;
            int intensity = Token.GetProperty<Int32Property>(PropertyNames.Intensity).Value;
            int precision = Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            // Thickness goes in unchanged as the radius, and quality becomes the precision bits.
            // The 0–100 intensity is scaled to a fraction, so 50 becomes 0.5. The null-forgiving
            // operator relies on OnCreateOutput having set the field.
            outlineEffect!.Properties.Radius.SetValue(thickness);
            outlineEffect.Properties.Intensity.SetValue(intensity / 100f);
            outlineEffect.Properties.PrecisionBits.SetValue(precision);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
