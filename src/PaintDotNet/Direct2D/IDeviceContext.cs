/*
 * Joins a render target, a drawing context and a resource factory in one interface, and exposes an
 * IDevice through Device.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Text;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    [NativeInterfaceID("e8f7fe7a-191c-466d-ad95-975678bda998")]
    public interface IDeviceContext
        : IRenderTarget,
          IDrawingContext1,
          IDeviceResourceFactory1
    {
        IDevice Device { get; }
    }
}
