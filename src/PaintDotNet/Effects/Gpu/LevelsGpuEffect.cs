/*
 * Applies a Levels adjustment to straight-alpha colour through the PdnLevelsEffect kernel. The
 * five token settings reach the kernel in OnUpdateOutput: GetPoint turns each of the four 0..255
 * points into a 0..1 grey colour, and the single gamma is repeated on all three channels, so one
 * curve serves red, green and blue alike. OnCreateOutput must run first to make the kernel, and
 * OnInvalidateDeviceResources releases it when the device goes away.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Levels over PdnLevelsEffect: the input and output black and white points (0..255) and the
    /// gamma, the same for the red, green and blue channels (the kernel takes each as a colour,
    /// with the points as 0..1).
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class LevelsGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Set by OnCreateOutput, read by OnUpdateOutput and released in
        /// OnInvalidateDeviceResources.
        /// </summary>
        private PdnLevelsEffect? levelsEffect;

        private enum PropertyNames
        {
            InputBlackPoint,
            InputWhitePoint,
            Gamma,
            OutputBlackPoint,
            OutputWhitePoint
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Straight alpha on both sides, matching PdnLevelsAlphaMode.Straight below.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // The defaults are black 0, white 255 and gamma 1 on both sides, so a fresh token
            // starts from the full range in and out. Gamma may range from 0.1 to 10.
            List<Property> props =
            [
                new Int32Property(PropertyNames.InputBlackPoint, 0, 0, 255),
                new Int32Property(PropertyNames.InputWhitePoint, 255, 0, 255),
                new DoubleProperty(PropertyNames.Gamma, 1.0, 0.1, 10.0),
                new Int32Property(PropertyNames.OutputBlackPoint, 0, 0, 255),
                new Int32Property(PropertyNames.OutputWhitePoint, 255, 0, 255),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the kernel before the base class drops its device resources, so the next
            // OnCreateOutput builds a fresh one.
            DisposableUtil.Free(ref this.levelsEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.levelsEffect = new PdnLevelsEffect(deviceContext);
            // The kernel reads the layer's source image directly, with no intermediate effects.
            this.levelsEffect.Properties.Input.Set(Environment.SourceImage);
            this.levelsEffect.Properties.AlphaMode.SetValue(PdnLevelsAlphaMode.Straight);
            return this.levelsEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Every token change is applied by rewriting the kernel's properties; the kernel
            // itself is kept.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // Relies on OnCreateOutput having made the kernel before the first update.
            var props = this.levelsEffect!.Properties;
            props.InputBlackPoint.SetValue(GetPoint(PropertyNames.InputBlackPoint));
            props.InputWhitePoint.SetValue(GetPoint(PropertyNames.InputWhitePoint));
            float gamma = (float)Token.GetProperty<DoubleProperty>(PropertyNames.Gamma).Value;
            // The one gamma value is copied into all three channels; for example, 2.2 becomes
            // (2.2, 2.2, 2.2).
            props.Gamma.SetValue(new ColorRgb96Float(gamma, gamma, gamma));
            props.OutputBlackPoint.SetValue(GetPoint(PropertyNames.OutputBlackPoint));
            props.OutputWhitePoint.SetValue(GetPoint(PropertyNames.OutputWhitePoint));
            base.OnUpdateOutput(deviceContext);
        }

        private ColorRgb96Float GetPoint(PropertyNames name)
        {
            // Dividing by 255 maps the integer point into 0..1: 0 gives 0, 255 gives 1 and 128
            // gives about 0.502. The float divisor keeps the division from truncating to a whole
            // number.
            float value = Token.GetProperty<Int32Property>(name).Value / 255.0f;
            return new ColorRgb96Float(value, value, value);
        }
    }
}
