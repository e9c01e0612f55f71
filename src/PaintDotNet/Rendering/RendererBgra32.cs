using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    // Convenience class that derives from Renderer<ColorBgra32> and implements
    // IRenderer<ColorBgra>. This provides us with implicit casting upwards, e.g.
    // assigning to IRenderer<ColorBgra32> or passing as IRenderer<ColorBgra> where
    // needed. You still need to be explicit about downcasting, e.g. to Renderer<ColorBgra32>
    // or IRenderer<ColorBgra32>, as that requires a costly dynamic type-check.
    //
    // if you have an IRenderer<ColorBgra32>, use `(Renderer<ColorBgra32>)myRendererBgra32`
    // if you have an IRenderer<ColorBgra>, use `(RendererBgra32)myRendererBgra32`
    internal abstract class RendererBgra32
        : Renderer<ColorBgra32>,
        IRenderer<ColorBgra>
    {
        protected RendererBgra32(int width, int height)
            : base(width, height)
        {
        }

        protected RendererBgra32(SizeInt32 size)
            : base(size)
        {
        }

        /// <summary>
        /// Reinterprets the pixels in place as ColorBgra32 and forwards to the base Render, so
        /// OnRender only has to deal with ColorBgra32.
        /// </summary>
        public void Render(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
        {
            base.Render(dst.Cast<ColorBgra32>(), renderOffset);
        }
    }
}
