/*
 * Adds a one-argument bitmap render target overload that fills in default render target
 * properties.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D
{
    public static class Direct2DFactoryExtensions
    {
        public static IRenderTarget CreateBitmapRenderTarget(this IDirect2DFactory factory, IBitmap bitmap)
        {
            return factory.CreateBitmapRenderTarget(bitmap, new RenderTargetProperties());
        }
    }
}
