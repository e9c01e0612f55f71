/*
 * Produces an oil-painting look by wrapping a PdnOilPaintingEffect device effect, with brush size,
 * granularity and kernel shape as user settings. OnCreateOutput creates the device effect on the
 * given device context, feeds it the source image and fixes clamped edges and straight alpha.
 * OnUpdateOutput then copies the token's values onto it, scaling granularity to an integer. The
 * device effect lives in one field, so OnCreateOutput must run before OnUpdateOutput, and
 * OnInvalidateDeviceResources frees it so the next OnCreateOutput rebuilds it.
 */
using ComputeSharp.D2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using PaintDotNet.Rendering;
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Threading;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class OilPaintingGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// The members are the property keys; their values follow declaration order, so inserting a
        /// member shifts the keys of those after it.
        /// </summary>
        public enum PropertyNames
        {
            BrushSize,
            Granularity,
            KernelShape,
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // A new token starts with brush size 10 (range 1 to 50), granularity 0.2 (range 0.01
            // to 1) and a circular kernel.
            return new PropertyCollection(
                [
                    new Int32Property(PropertyNames.BrushSize, 10, 1, 50),
                    new DoubleProperty(PropertyNames.Granularity, 0.2, 0.01, 1),
                    StaticListChoiceProperty.CreateForEnum(PropertyNames.KernelShape, PdnOilPaintingKernelShape.Circle),
                ]);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            var configUI = PropertyBasedGpuImageEffect.CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(
                PropertyNames.BrushSize,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("OilPaintingEffect.ConfigDialog.Amount1Label"));

            // The brush size slider is linear, so each integer from 1 to 50 takes the same slider
            // distance.
            configUI.SetPropertyControlValue(PropertyNames.BrushSize, ControlInfoPropertyNames.UseExponentialScale, false);

            configUI.SetPropertyControlValue(
                PropertyNames.Granularity,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("OilPaintingEffect.ConfigDialog.Granularity.DisplayName"));

            // Granularity steps by 0.01 and shows two decimal places, matching the 0.01 lower
            // bound so each value in range can be reached.
            configUI.SetPropertyControlValue(PropertyNames.Granularity, ControlInfoPropertyNames.UseExponentialScale, false);
            configUI.SetPropertyControlValue(PropertyNames.Granularity, ControlInfoPropertyNames.SliderLargeChange, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Granularity, ControlInfoPropertyNames.SliderSmallChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Granularity, ControlInfoPropertyNames.UpDownIncrement, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Granularity, ControlInfoPropertyNames.DecimalPlaces, 2);
            configUI.SetPropertyControlValue(PropertyNames.Granularity, ControlInfoPropertyNames.SliderShowTickMarks, true);

            // The kernel shape choice has no header name or header line; its label is carried by
            // Description.
            configUI.SetPropertyControlValue(PropertyNames.KernelShape, ControlInfoPropertyNames.DisplayName, string.Empty);

            configUI.SetPropertyControlValue(
                PropertyNames.KernelShape,
                ControlInfoPropertyNames.Description,
                PdnResources.GetString("OilPaintingEffect.ConfigDialog.KernelShape.DisplayName"));

            configUI.SetPropertyControlValue(PropertyNames.KernelShape, ControlInfoPropertyNames.ShowHeaderLine, false);
            // NotNull asserts that CreateDefaultConfigUI made a control for KernelShape; circle
            // and square each get a localized name.
            var shapePropertyControl = configUI.FindControlForPropertyName(PropertyNames.KernelShape).NotNull();

            shapePropertyControl.SetValueDisplayName(
                PdnOilPaintingKernelShape.Circle,
                PdnResources.GetString("OilPaintingEffect.ConfigDialog.KernelShape.Circle.DisplayName"));

            shapePropertyControl.SetValueDisplayName(
                PdnOilPaintingKernelShape.Square,
                PdnResources.GetString("OilPaintingEffect.ConfigDialog.KernelShape.Square.DisplayName"));

            return configUI;
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Only this effect works in linear working space; the other two use the plain working
            // space. Input alpha is straight, matching the Straight AlphaMode set on the effect;
            // its shader weights colour by alpha and passes the sums out unconverted, so the output
            // is premultiplied.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpaceLinear;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            base.OnInitializeRenderInfo(renderInfo);
        }

        /// <summary>
        /// Set in OnCreateOutput and freed in OnInvalidateDeviceResources; it is null before the
        /// first output and after each release.
        /// </summary>
        private PdnOilPaintingEffect? oilPaintingEffect;

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref oilPaintingEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            oilPaintingEffect = new PdnOilPaintingEffect(deviceContext);
            oilPaintingEffect.Properties.Input.Set(Environment.SourceImage);
            // Edge mode and alpha mode aren't user settings, so clamping and straight alpha are
            // fixed once at creation.
            oilPaintingEffect.Properties.EdgeMode.SetValue(PdnOilPaintingEdgeMode.Clamp);
            oilPaintingEffect.Properties.AlphaMode.SetValue(PdnOilPaintingAlphaMode.Straight);
            return oilPaintingEffect;
        }

        /// <summary>
        /// Every change, including the first one with a null oldToken, goes through OnUpdateOutput
        /// onto the existing device effect.
        /// </summary>
        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            var brushSize = Token.GetProperty<Int32Property>(PropertyNames.BrushSize).Value;
            var granularity = Token.GetProperty<DoubleProperty>(PropertyNames.Granularity).Value;
            // Unlike the two reads above, this uses the untyped GetProperty and unboxes its Value
            // to the kernel-shape enum.
            var kernelShape = (PdnOilPaintingKernelShape)Token.GetProperty(PropertyNames.KernelShape).Value!;

            // Relies on OnCreateOutput having stored the device effect; brush size passes through
            // as the token's integer.
            oilPaintingEffect!.Properties.BrushSize.SetValue(brushSize);
            // Granularity is turned into 256ths and truncated: the default 0.2 gives 51 (from
            // 51.2), the minimum 0.01 gives 2 (from 2.56) and the maximum 1 gives 256.
            oilPaintingEffect!.Properties.Granularity.SetValue((int)(granularity * 256));
            oilPaintingEffect.Properties.KernelShape.SetValue(kernelShape);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
