using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Receives perfectly tessellated paths. This interface is a callback mechanism that will be
    /// used by the geometry interfaces when they provide tessellated representations of figures.
    /// </summary>
    [NativeInterfaceID("2cd906c1-12e2-11dc-9fed-001143a055f9")]
    [CustomImplementationAllowed]
    public interface ITessellationSink
        : IDirect2DObject
    {
        /// <summary>
        /// Receives the triangles from startIndex, length entries long. Geometry calls can deliver
        /// several such batches before Close ends the sequence.
        /// </summary>
        void AddTriangles(
            IReadOnlyList<TriangleFloat> triangles,
            int startIndex,
            int length);

        /// <summary>
        /// Closes the tessellation sink.
        /// </summary>
        void Close();
    }
}
