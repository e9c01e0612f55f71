using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Exposes the factory associated with a resource.
    /// </summary>
    [NativeInterfaceID("2cd90691-12e2-11dc-9fed-001143a055f9")]
    public interface IDirect2DResource
        : IDirect2DObject
    {
        /// <summary>
        /// Gets the factory associated with this resource.
        /// </summary>
        IDirect2DFactory Factory { get; }
    }
}
