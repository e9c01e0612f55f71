using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Used with layers, pushing a new clip. The subsequent drawing operations are clipped to the
    /// specified geometry. The layer parameters can also specify the opacity of the layer, the
    /// antialiasMode for the layer contents, and an additional non-antialiased clip rectangle.
    /// </summary>
    [NativeInterfaceID("2cd9069b-12e2-11dc-9fed-001143a055f9")]
    public interface ILayer
        : IDeviceResource
    {
        /// <summary>
        /// Gets the size in device independent pixels.
        /// </summary>
        SizeFloat Size { get; }
    }
}
