/*
 * Adds a device-context request that needs only a factory and a pixel format, without its base's
 * buffer arguments.
 */
#pragma warning disable CA1822

using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal interface IBitmapDeviceContextSource : IBitmapDeviceContextSourceRaw
    {
        IDeviceContext TryGetDeviceContextRef(IDirect2DFactory factory, in PixelFormat pixelFormat);
    }
}
