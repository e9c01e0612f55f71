/*
 * Declares interop shapes for a native polygon clipper: an operation code, a stdcall callback
 * receiving a polygon by reference, and structs whose field order sets their unmanaged layout.
 */
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer.GpcWrapper
{
    internal static class NativeConstants
    {
        public enum gpc_op
        {
            GPC_DIFF,
            GPC_INT,
            GPC_XOR,
            GPC_UNION
        };
    }

    internal static class NativeDelegates
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public unsafe delegate void gpc_vertex_bulk_calloc_fn([In, Out] ref NativeStructs.gpc_polygon polygon);
    }

    internal static unsafe class NativeStructs
    {
        public struct gpc_vertex_list
        {
            public int num_vertices;
            public PaintDotNet.Rendering.Point2Double* prgVertex;
        }

        public struct gpc_polygon
        {
            /// <summary>
            /// num_contours gives the length of both prgIsHole and prgContour, which run in
            /// parallel, one entry per contour.
            /// </summary>
            public int num_contours;
            public BOOL* prgIsHole;
            public gpc_vertex_list* prgContour;
        }
    }
}
