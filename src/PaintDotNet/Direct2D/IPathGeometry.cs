using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// An abstraction of a geometric shape, such as a path, or a composition of geometric shapes.
    /// </summary>
    [NativeInterfaceID("2cd906a5-12e2-11dc-9fed-001143a055f9")]
    public interface IPathGeometry
        : IGeometry
    {
        /// <summary>
        /// Opens the geometry resource for writing.
        /// </summary>
        IGeometrySink Open();

        /// <summary>
        /// Fills in the provided geometry sink with the figures and segments that make up this
        /// path.
        /// </summary>
        void Stream(IGeometrySink geometrySink);

        /// <summary>
        /// Gets the number of segments that make up this geometry.
        /// </summary>
        int SegmentCount { get; }

        /// <summary>
        /// Gets the number of figures that make up this geometry.
        /// </summary>
        int FigureCount { get; }
    }
}
