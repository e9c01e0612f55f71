using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1;

internal static partial class DeviceContext
{
    /// <summary>
    /// A device context that draws into the region's pixels, in the format of its pixel type; the
    /// region's memory must stay valid while the context is in use. A null factory means the
    /// per-thread Direct2D factory is used.
    /// </summary>
    public static unsafe IDeviceContext FromRegion<TPixel>(IDirect2DFactory? factory, RegionPtr<TPixel> region)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return FromBitmap(factory, region.Ptr, region.Size, region.Stride, default(TPixel).PixelFormat);
    }
}
