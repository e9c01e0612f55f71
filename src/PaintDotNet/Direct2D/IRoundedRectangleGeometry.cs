using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A geometry type that describes a rounded rectangle.
    /// </summary>
    [NativeInterfaceID("2cd906a3-12e2-11dc-9fed-001143a055f9")]
    public interface IRoundedRectangleGeometry
        : IGeometry
    {
        /// <summary>
        /// Gets the geometric parameters of this rounded rectangle.
        /// </summary>
        RoundedRectFloat RoundedRect { get; }
    }
}
