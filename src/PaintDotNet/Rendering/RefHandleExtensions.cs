/*
 * Turns a handle to a surface reference into a RegionPtr over that surface, giving a default
 * RegionPtr when the handle holds no reference.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal static class RefHandleExtensions
    {
        public static RegionPtr<TPixel> AsRegionPtr<TPixel>(this RefHandle<ISurfaceRef<TPixel>> handle)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            if (handle.Ref is null)
            {
                return default;
            }
            else
            {
                return handle.Ref.AsRegionPtr();
            }
        }
    }
}
