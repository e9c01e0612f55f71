using System.ComponentModel.Design;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A geometry type that describes another geometry after it has been transformed.
    /// </summary>
    [NativeInterfaceID("2cd906bb-12e2-11dc-9fed-001143a055f9")]
    public interface ITransformedGeometry
        : IGeometry
    {
        /// <summary>
        /// Gets the source geometry that will be transformed.
        /// </summary>
        IGeometry SourceGeometry { get; }

        /// <summary>
        /// Gets the transformation that will be applied to the source geometry.
        /// </summary>
        Matrix3x2Float Transform { get; }
    }
}
