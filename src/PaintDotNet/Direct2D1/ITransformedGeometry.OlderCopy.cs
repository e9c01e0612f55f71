/*
 * Declares a geometry formed by applying a fixed matrix to a source geometry, with both readable.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906bb-12e2-11dc-9fed-001143a055f9")]
    public interface ITransformedGeometry
        : IGeometry
    {
        IGeometry SourceGeometry { get; }

        Matrix3x2Float Transform { get; }
    }
}
