/*
 * Gives a render target on request for a given factory and pixel format.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D
{
    internal interface IBitmapRenderTargetSource
    {
        IRenderTarget TryGetRenderTargetRef(IDirect2DFactory factory, PixelFormat pixelFormat);
    }
}
