/*
 * Makes the source image gray on the GPU by wrapping a Direct2D grayscale effect, with no
 * settings. Render info fixes the color space and alpha modes, and output creation feeds the
 * source image into a grayscale node whose result becomes the effect's output.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.Resources;
using PaintDotNet.PropertySystem;
using GrayscaleEffect2 = PaintDotNet.Direct2D1.Effects.GrayscaleEffect2;
using GrayscaleAlphaMode2 = PaintDotNet.Direct2D1.Effects.GrayscaleAlphaMode2;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Grayscale adjustment with no user settings.
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class DesaturateGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Name and icon are looked up by resource key when the effect is constructed.
        /// </summary>
        public DesaturateGpuEffect()
            : base(PdnResources.GetString("DesaturateEffect.Name"),
                   UIImageResource.Get("Icons.DesaturateEffect").ImageResource.Reference,
                   null,
                   GpuImageEffectOptionsFactory.Create())
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // An empty collection, so this adjustment has no parameters to set.
            return PropertyCollection.CreateEmpty();
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // The grayscale conversion runs on pixel values in the working color space.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            // Premultiplied input and output match the GrayscaleAlphaMode2.Premultiplied set
            // below. Keep the two in step.
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // Each call builds a new grayscale node on the given device context.
            GrayscaleEffect2 grayscale = new GrayscaleEffect2(deviceContext);
            // This relies on Environment being set before output is created.
            grayscale.Properties.Input.Set(Environment.SourceImage);
            // Pixels are read as premultiplied, so semi-transparent areas go gray without their
            // alpha being taken as straight.
            grayscale.Properties.AlphaMode.SetValue(GrayscaleAlphaMode2.Premultiplied);
            return grayscale;
        }
    }
}
