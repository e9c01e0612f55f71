/*
 * Render target that is also a device resource and exposes a read-only IDeviceBitmap.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    [NativeInterfaceID("2cd90695-12e2-11dc-9fed-001143a055f9")]
    public interface IDeviceBitmapRenderTarget
        : IRenderTarget,
          IDeviceResource
    {
        IDeviceBitmap Bitmap { get; }
    }
}
