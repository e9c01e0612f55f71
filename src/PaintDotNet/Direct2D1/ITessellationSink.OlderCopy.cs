/*
 * Receives tessellated triangles in batches, and Close ends the stream.
 */
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906c1-12e2-11dc-9fed-001143a055f9")]
    [CustomImplementationAllowed]
    public interface ITessellationSink : IObjectRef
    {
        /// <summary>
        /// Reads length triangles from startIndex, so with a list of 10, a startIndex of 4 and a
        /// length of 6, triangles 4 through 9 are read.
        /// </summary>
        void AddTriangles(
            IReadOnlyList<TriangleFloat> triangles,
            int startIndex,
            int length);

        void Close();
    }
}
