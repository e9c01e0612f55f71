/*
 * Inverts the red, green and blue channels of the layer through the built-in invert effect and
 * leaves alpha as it is. The effect has no settings, so the only setup is the render info and a
 * one-effect output graph.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Inverts the colour channels and keeps alpha; no user settings.
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class InvertColorsGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// An empty collection means there are no settings and no token values for the rest of the
        /// class to read.
        /// </summary>
        protected override PropertyCollection OnCreatePropertyCollection()
        {
            return PropertyCollection.CreateEmpty();
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Premultiplied on both sides, matching InvertAlphaMode2.Premultiplied below.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // The invert effect reads the layer's source image directly, and it is returned as the
            // whole output.
            InvertEffect2 invert = new InvertEffect2(deviceContext);
            invert.Properties.Input.Set(Environment.SourceImage);
            invert.Properties.AlphaMode.SetValue(InvertAlphaMode2.Premultiplied);
            return invert;
        }
    }
}
