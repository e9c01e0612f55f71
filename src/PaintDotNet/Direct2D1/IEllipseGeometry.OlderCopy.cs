/*
 * Geometry whose shape is a single ellipse, exposed read-only.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906a4-12e2-11dc-9fed-001143a055f9")]
    public interface IEllipseGeometry : IGeometry
    {
        PaintDotNet.Rendering.EllipseFloat Ellipse { get; }
    }
}
