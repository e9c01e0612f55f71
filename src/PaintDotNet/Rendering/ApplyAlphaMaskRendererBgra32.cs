/*
 * Renders the source image straight into the destination, then applies an 8-bit alpha mask to
 * those pixels in place, reading the mask from the same rectangle of a second renderer. The mask
 * is fetched as a tile or surface that is disposed at the end of each render call.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed class ApplyAlphaMaskRendererBgra32
        : Renderer<ColorBgra>
    {
        private readonly IRenderer<ColorBgra> source;
        private readonly IRenderer<ColorAlpha8> alpha;

        public ApplyAlphaMaskRendererBgra32(
            IRenderer<ColorBgra> source,
            IRenderer<ColorAlpha8> alpha)
            : base(source.Size())
        {
            // Sizes must match exactly, because each render reads the mask at the same offset and
            // size as the destination.
            Validate.Begin().AreEqual(source.Size(), alpha.Size()).Check();

            this.source = source;
            this.alpha = alpha;
        }

        protected override void OnRender(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
        {
            // The source must be written first, because the kernel reads the destination pixels as
            // its input.
            this.source.Render(dst, renderOffset);

            using RefHandle<ISurfaceRef<ColorAlpha8>> alphaSurfaceRef0 = this.alpha.UseTileOrToSurface(new RectInt32(renderOffset, dst.Size));

            // The destination is passed as both input and output, so the mask is applied in place.
            PixelKernels.ApplyAlphaMask(
                dst.Cast<ColorBgra32>(),
                dst.Cast<ColorBgra32>(),
                alphaSurfaceRef0.AsRegionPtr());
        }
    }
}
