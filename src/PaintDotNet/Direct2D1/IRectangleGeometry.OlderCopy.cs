/*
 * Declares a read-only geometry that holds one axis-aligned float rectangle.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906a2-12e2-11dc-9fed-001143a055f9")]
    public interface IRectangleGeometry
        : IGeometry
    {
        RectFloat Rect { get; }
    }
}
