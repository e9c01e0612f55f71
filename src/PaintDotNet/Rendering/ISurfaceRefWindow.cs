/*
 * Surface reference that is also a surface window and can return the surface it is based on.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal interface ISurfaceRefWindow<TPixel>
        : ISurfaceRef<TPixel>,
        ISurfaceWindow<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        ISurfaceRef<TPixel> GetBaseSurface();
    }
}
