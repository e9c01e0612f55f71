using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Exposes operations that tessellate geometries into triangles.
    /// </summary>
    [NativeInterfaceID("2cd906c2-12e2-11dc-9fed-001143a055f9")]
    public interface IMesh
        : IDeviceResource
    {
        /// <summary>
        /// Opens the <see cref="ITessellationSink"/> that will be associated with this
        /// <see cref="IMesh"/>.
        /// </summary>
        ITessellationSink Open();
    }
}
