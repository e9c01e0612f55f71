using System.ComponentModel.Design;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A geometry type that describes a rectangle.
    /// </summary>
    [NativeInterfaceID("2cd906a2-12e2-11dc-9fed-001143a055f9")]
    public interface IRectangleGeometry
        : IGeometry
    {
        /// <summary>
        /// Gets the geometric parameters of this rectangle.
        /// </summary>
        RectFloat Rect { get; }
    }
}
