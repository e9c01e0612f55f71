using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Inverts the alpha channel and keeps the colours; no user settings.
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class InvertAlphaGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        protected override PropertyCollection OnCreatePropertyCollection()
        {
            return PropertyCollection.CreateEmpty();
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Straight alpha on both sides, matching InvertAlphaAlphaMode.Straight below: the
            // colours stay as they are while alpha turns over.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            return new InvertAlphaEffect(deviceContext, Environment.SourceImage, InvertAlphaAlphaMode.Straight);
        }
    }
}
