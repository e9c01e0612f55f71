/*
 * Declares a read-only geometry that holds one rounded rectangle along with its corner radii.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906a3-12e2-11dc-9fed-001143a055f9")]
    public interface IRoundedRectangleGeometry
        : IGeometry
    {
        RoundedRectFloat RoundedRect { get; }
    }
}
