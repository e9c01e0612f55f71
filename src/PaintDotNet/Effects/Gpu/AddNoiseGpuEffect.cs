using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Add Noise over PdnAddNoiseEffect: intensity (0..100), colour saturation (0..400) and
    /// coverage (0..100), in percent. The noise's seed is drawn once for the effect, so what the
    /// dialog shows is what is applied.
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class AddNoiseGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private readonly uint seed = (uint)System.Random.Shared.Next();
        private PdnAddNoiseEffect? addNoiseEffect;

        private enum PropertyNames
        {
            Intensity,
            ColorSaturation,
            Coverage
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // The kernel works on straight alpha.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new Int32Property(PropertyNames.Intensity, 64, 0, 100),
                new Int32Property(PropertyNames.ColorSaturation, 100, 0, 400),
                new Int32Property(PropertyNames.Coverage, 100, 0, 100),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.addNoiseEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.addNoiseEffect = new PdnAddNoiseEffect(deviceContext);
            this.addNoiseEffect.Properties.Input.Set(Environment.SourceImage);
            this.addNoiseEffect.Properties.Seed.SetValue(this.seed);
            return this.addNoiseEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            var props = this.addNoiseEffect!.Properties;
            props.Intensity.SetValue(Token.GetProperty<Int32Property>(PropertyNames.Intensity).Value / 100.0f);
            props.ColorSaturation.SetValue(Token.GetProperty<Int32Property>(PropertyNames.ColorSaturation).Value / 100.0f);
            props.Coverage.SetValue(Token.GetProperty<Int32Property>(PropertyNames.Coverage).Value / 100.0f);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
