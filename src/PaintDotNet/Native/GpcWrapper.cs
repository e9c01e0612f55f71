/*
 * Computes Boolean combinations of polygon sets (difference, intersection, exclusive-or, union) by
 * calling the native GPC clipper in an architecture-specific DLL, and returns each result contour
 * as a pooled native list. PolygonClip first counts the non-empty contours on each side. Where
 * either side is empty it answers without native code; otherwise it pins each managed vertex list
 * and describes it through zero-filled native gpc_polygon arrays. The native clip calls back
 * through a delegate for result vertex buffers, which a NativeListAllocator supplies, so GPC
 * writes result contours straight into pooled lists. A nested finally chain then frees the native
 * result, releases the allocator's extents, unpins the inputs and frees the native arrays.
 */
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Native
{
    internal static partial class GpcWrapper
    {
        private static class NativeEnums
        {
            /// <summary>
            /// Member order gives the values 0 to 3 passed to the native clipper, so it must match
            /// the native enum; PolygonClip maps Complement to GPC_DIFF, the subject with the clip
            /// removed.
            /// </summary>
            public enum gpc_op
            {
                GPC_DIFF,    /* Difference */
                GPC_INT,     /* Intersection */
                GPC_XOR,     /* Exclusive or */
                GPC_UNION    /* Union */
            };

        }

        private static class NativeStructs
        {
            /// <summary>
            /// Mirrors the native polygon struct field for field; the two AllocSize properties are
            /// not fields. They give the byte sizes used both to allocate and to free the arrays,
            /// so num_contours must not change in between. For 3 contours and a 4-byte BOOL,
            /// prgIsHoleAllocSize is 12 bytes.
            /// </summary>
            public struct gpc_polygon
            {
                public int num_contours;      /* Number of contours in polygon */

                /// <summary>
                /// One flag per contour saying whether it is a hole; the inputs are allocated
                /// zero-filled, so every contour is marked as not a hole.
                /// </summary>
                public unsafe BOOL* prgIsHole;
                public unsafe nuint prgIsHoleAllocSize => (nuint)num_contours * (nuint)sizeof(BOOL);

                public unsafe gpc_vertex_list* prgContour;
                /// <summary>
                /// In a 64-bit process gpc_vertex_list is an int, 4 bytes of padding and a pointer,
                /// 16 bytes in all, so 3 contours need 48 bytes.
                /// </summary>
                public unsafe nuint prgContourAllocSize => (nuint)num_contours * (nuint)sizeof(gpc_vertex_list);
            };

            /// <summary>
            /// One contour of num_vertices points at prgVertex: a pinned managed list for the
            /// inputs, or a buffer handed out by the allocation callback for the result.
            /// </summary>
            public struct gpc_vertex_list
            {
                public int num_vertices;
                public unsafe Point2Double* prgVertex;
            };

        }

        private static class NativeDelegates
        {
            /// <summary>
            /// The callback reads num_contours and each num_vertices from the polygon it receives
            /// and writes each prgVertex back through the ref.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void gpc_vertex_bulk_calloc_fn([In] [Out] ref NativeStructs.gpc_polygon polygon);
        }

        /// <summary>
        /// Does polygon clipping via the GPC library. Each returned vertex list is a pooled
        /// native list.
        /// </summary>
        /// <param name="subject">A set of polygons to be used as the subject for clipping.</param>
        /// <param name="op">The type of clipping operation to perform.</param>
        /// <param name="clip">A set of polygons to be used as the clip argument.</param>
        public static unsafe IReadOnlyList<PooledNativeList<Point2Double>> PolygonClip(
            IReadOnlyList<IPinnableReadOnlyList<Point2Double>> subject,
            GeometryCombineMode op,
            IReadOnlyList<IPinnableReadOnlyList<Point2Double>> clip)
        {
            // Only non-null lists with at least one vertex count as contours. The pinning loops
            // use the same filter, so the native arrays sized from these counts are filled
            // exactly. For subject lists with counts 4, 0, null and 3, numContoursInSubject is 2,
            // and they go into contour slots 0 and 1.
            int numContoursInSubject = 0;

            for (int i = 0, n = subject.Count; i < n; ++i)
            {
                var vertexList = subject[i];

                if (vertexList is not null && vertexList.Count > 0)
                {
                    ++numContoursInSubject;
                }
            }

            int numContoursInClip = 0;

            for (int i = 0, n = clip.Count; i < n; ++i)
            {
                var vertexList = clip[i];

                if (vertexList is not null && vertexList.Count > 0)
                {
                    ++numContoursInClip;
                }
            }

            // With nothing on either side, every operation gives an empty result.
            if (numContoursInSubject == 0 && numContoursInClip == 0)
            {
                // both subject and clip are empty
                return Array.Empty<PooledNativeList<Point2Double>>();
            }

            // With only the subject empty the result is known without calling GPC: intersecting
            // with it, or removing the clip from it, gives nothing, while union and exclusive-or
            // give the clip.
            if (numContoursInSubject == 0)
            {
                // subject is empty, clip is non-empty
                switch (op)
                {
                    case GeometryCombineMode.Intersect:
                    case GeometryCombineMode.Complement:
                        return Array.Empty<PooledNativeList<Point2Double>>();

                    case GeometryCombineMode.Union:
                    case GeometryCombineMode.Xor:
                        var clipVertices = PooledArrayList<PooledNativeList<Point2Double>>.Get(clip.Count);
                        for (int i = 0, n = clip.Count; i < n; ++i)
                        {
                            var vertexList = clip[i];

                            if (vertexList is not null && vertexList.Count > 0)
                            {
                                // Each non-empty input is copied into a new pooled native list, so
                                // here too the caller gets lists of its own, as on the native
                                // path.
                                clipVertices.Add(vertexList.ToPooledNativeList());
                            }
                        }

                        clipVertices.TrimExcess();

                        return clipVertices;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(op, nameof(op));
                }
            }
            else if (numContoursInClip == 0)
            {
                // subject is non-empty, clip is empty
                switch (op)
                {
                    // Intersecting with an empty clip gives nothing; union, exclusive-or and
                    // removing an empty clip all leave the subject as it is, copied below.
                    case GeometryCombineMode.Intersect:
                        return Array.Empty<PooledNativeList<Point2Double>>();

                    case GeometryCombineMode.Union:
                    case GeometryCombineMode.Xor:
                    case GeometryCombineMode.Complement:
                        var subjectVertices = PooledArrayList<PooledNativeList<Point2Double>>.Get(subject.Count);
                        for (int i = 0, n = subject.Count; i < n; ++i)
                        {
                            var vertexList = subject[i];

                            if (vertexList is not null && vertexList.Count > 0)
                            {
                                subjectVertices.Add(vertexList.ToPooledNativeList());
                            }
                        }

                        subjectVertices.TrimExcess();

                        return subjectVertices;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(op, nameof(op));
                }
            }

            NativeEnums.gpc_op gpcOp;

            switch (op)
            {
                case GeometryCombineMode.Complement:
                    gpcOp = NativeEnums.gpc_op.GPC_DIFF;
                    break;

                case GeometryCombineMode.Intersect:
                    gpcOp = NativeEnums.gpc_op.GPC_INT;
                    break;

                case GeometryCombineMode.Union:
                    gpcOp = NativeEnums.gpc_op.GPC_UNION;
                    break;

                case GeometryCombineMode.Xor:
                    gpcOp = NativeEnums.gpc_op.GPC_XOR;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(op, nameof(op));
            }


            // Default zeroing leaves every pointer null and every count zero. The finally block
            // relies on this: arrays that were never allocated are skipped when freeing, and
            // gpcResult stays empty if the native clip is never reached.
            NativeStructs.gpc_polygon gpcSubject = default;
            NativeStructs.gpc_polygon gpcClip = default;
            NativeStructs.gpc_polygon gpcResult = default;

            // One pin handle per counted contour; each rented array is disposed in an outer
            // finally, after the inner finally has disposed the handles in it.
            var subjectHandles = new RentedArray<MemoryHandle>(numContoursInSubject, pinned: true);

            try
            {
                var clipHandles = new RentedArray<MemoryHandle>(numContoursInClip, pinned: true);

                try
                {
                    using NativeListAllocator<Point2Double> gpcVertexAllocator = new();

                    try
                    {
                        int subjectContourIndex = 0;

                        gpcSubject.num_contours = numContoursInSubject;
                        // Zero-filled, so contours are not holes until marked; the contour array
                        // is zero-filled too.
                        gpcSubject.prgIsHole = (BOOL*)Interop.NativeAlloc.Alloc(gpcSubject.prgIsHoleAllocSize, fillWithZero: true);
                        *gpcSubject.prgIsHole = BOOL.FALSE;
                        gpcSubject.prgContour = (NativeStructs.gpc_vertex_list*)Interop.NativeAlloc.Alloc(gpcSubject.prgContourAllocSize, fillWithZero: true);

                        for (int i = 0, n = subject.Count; i < n; ++i)
                        {
                            var vertexList = subject[i];

                            if (vertexList is not null && vertexList.Count > 0)
                            {
                                // Pinning stops the managed vertex storage from moving while GPC
                                // reads it through prgVertex; the handle is kept so the finally
                                // block can unpin it.
                                subjectHandles[subjectContourIndex] = vertexList.Pin();
                                gpcSubject.prgContour[subjectContourIndex].num_vertices = vertexList.Count;
                                gpcSubject.prgContour[subjectContourIndex].prgVertex = (Point2Double*)subjectHandles[subjectContourIndex].Pointer;
                                ++subjectContourIndex;
                            }
                        }

                        int clipContourIndex = 0;

                        gpcClip.num_contours = numContoursInClip;
                        gpcClip.prgIsHole = (BOOL*)Interop.NativeAlloc.Alloc(gpcClip.prgIsHoleAllocSize, fillWithZero: true);
                        *gpcClip.prgIsHole = BOOL.FALSE;
                        gpcClip.prgContour = (NativeStructs.gpc_vertex_list*)Interop.NativeAlloc.Alloc(gpcClip.prgContourAllocSize, fillWithZero: true);

                        for (int i = 0, n = clip.Count; i < n; ++i)
                        {
                            var vertexList = clip[i];

                            if (vertexList is not null && vertexList.Count > 0)
                            {
                                clipHandles[clipContourIndex] = vertexList.Pin();
                                gpcClip.prgContour[clipContourIndex].num_vertices = vertexList.Count;
                                gpcClip.prgContour[clipContourIndex].prgVertex = (Point2Double*)clipHandles[clipContourIndex].Pointer;
                                ++clipContourIndex;
                            }
                        }

                        try
                        {
                            // The native clipper calls this through the delegate. For each result
                            // contour it takes a buffer of num_vertices points from
                            // gpcVertexAllocator, which records the pooled list behind it, so the
                            // vertices GPC writes end up in the lists returned to the caller.
                            // AllocateArray throws for a contour with fewer than 1 vertex.
                            void GpcVertexBulkCalloc(ref NativeStructs.gpc_polygon polygon)
                            {
                                for (int i = 0; i < polygon.num_contours; ++i)
                                {
                                    polygon.prgContour[i].prgVertex = gpcVertexAllocator.AllocateArray(polygon.prgContour[i].num_vertices);
                                }
                            }

                            NativeDelegates.gpc_vertex_bulk_calloc_fn gpcVertexBulkCallocDelegate = GpcVertexBulkCalloc;
                            // subject and clip are passed by readonly reference, and gpcResult by
                            // reference, which the native code fills with the combined contours.
                            NativeMethods.gpc_polygon_clip(gpcOp, gpcSubject, gpcClip, ref gpcResult, gpcVertexBulkCallocDelegate);
                            // Keeps the delegate reachable until the native call returns; without
                            // it, the garbage collector could collect it while native code still
                            // holds its function pointer.
                            GC.KeepAlive(gpcVertexBulkCallocDelegate);
                        }
                        catch (OutOfMemoryException ex)
                        {
                            // Rethrows with the input sizes, as list counts and point totals over
                            // every list, to show how large a clip ran out of memory; the original
                            // stays as the inner exception.
                            int ints = subject.Sum(l => l.Count);
                            int clips = clip.Sum(l => l.Count);
                            throw new OutOfMemoryException($"GPC threw an OutOfMemoryException. Subject: {subject.Count} polys, {ints} points. Clip: {clip.Count} polys, {clips} points.", ex);
                        }

                        // Each list here backs one result contour, in the order the callback
                        // allocated them.
                        IReadOnlyList<PooledNativeList<Point2Double>> vertices = gpcVertexAllocator.GetLists();

                        // These vertex buffers belong to the pooled lists being returned, not to
                        // GPC, so their pointers are cleared before gpc_free_polygon in the
                        // finally block frees the rest of the result.
                        for (int j = 0; j < gpcResult.num_contours; ++j)
                        {
                            gpcResult.prgContour[j].prgVertex = null;
                        }

                        return vertices;
                    }
                    finally
                    {
                        // Runs on success and failure alike. gpc_free_polygon comes before
                        // ReleaseExtents, and both follow the native call that wrote through the
                        // extent pointers.
                        NativeMethods.gpc_free_polygon(ref gpcResult);
                        gpcVertexAllocator.ReleaseExtents();

                        // Unpins clip then subject lists and frees their native arrays with the
                        // same sizes used to allocate them; the null checks cover a failure before
                        // an array was allocated, and pointers are cleared afterwards.
                        for (int i = 0; i < numContoursInClip; ++i)
                        {
                            clipHandles[i].Dispose();
                        }

                        if (gpcClip.prgContour != null)
                        {
                            Interop.NativeAlloc.Free(gpcClip.prgContour, gpcClip.prgContourAllocSize);
                            gpcClip.prgContour = null;
                        }

                        if (gpcClip.prgIsHole != null)
                        {
                            Interop.NativeAlloc.Free(gpcClip.prgIsHole, gpcClip.prgIsHoleAllocSize);
                            gpcClip.prgIsHole = null;
                        }

                        for (int i = 0; i < numContoursInSubject; ++i)
                        {
                            subjectHandles[i].Dispose();
                        }

                        if (gpcSubject.prgContour != null)
                        {
                            Interop.NativeAlloc.Free(gpcSubject.prgContour, gpcSubject.prgContourAllocSize);
                            gpcSubject.prgContour = null;
                        }

                        if (gpcSubject.prgIsHole != null)
                        {
                            Interop.NativeAlloc.Free(gpcSubject.prgIsHole, gpcSubject.prgIsHoleAllocSize);
                            gpcSubject.prgIsHole = null;
                        }
                    }
                }
                finally
                {
                    clipHandles.Dispose();
                }
            }
            finally
            {
                subjectHandles.Dispose();
            }
        }

        private static partial class NativeMethods
        {
            /// <summary>
            /// The native DLLs are looked up first in the folder that holds this assembly.
            /// </summary>
            private const DllImportSearchPath dllImportSearchPath = DllImportSearchPath.AssemblyDirectory;

            /// <summary>
            /// Picks the DLL built for the running process architecture; any architecture other
            /// than x64 or Arm64 throws PlatformNotSupportedException.
            /// </summary>
            public static void gpc_polygon_clip(NativeEnums.gpc_op set_operation, in NativeStructs.gpc_polygon subject_polygon, in NativeStructs.gpc_polygon clip_polygon, ref NativeStructs.gpc_polygon result_polygon, NativeDelegates.gpc_vertex_bulk_calloc_fn gpc_vertex_bulk_calloc)
            {
                switch (RuntimeInformation.ProcessArchitecture)
                {

                    case Architecture.X64:
                        X64.gpc_polygon_clip(set_operation, in subject_polygon, in clip_polygon, ref result_polygon, gpc_vertex_bulk_calloc);
                        break;

                    case Architecture.Arm64:
                        Arm64.gpc_polygon_clip(set_operation, in subject_polygon, in clip_polygon, ref result_polygon, gpc_vertex_bulk_calloc);
                        break;

                    default:
                        throw new PlatformNotSupportedException();
                }
            }




            /// <summary>
            /// Dispatches by architecture in the same way as gpc_polygon_clip.
            /// </summary>
            public static void gpc_free_polygon(ref NativeStructs.gpc_polygon polygon)
            {
                switch (RuntimeInformation.ProcessArchitecture)
                {

                    case Architecture.X64:
                        X64.gpc_free_polygon(ref polygon);
                        break;

                    case Architecture.Arm64:
                        Arm64.gpc_free_polygon(ref polygon);
                        break;

                    default:
                        throw new PlatformNotSupportedException();
                }
            }

            private static partial class X64
            {
                private const string dllName = "PaintDotNet.Native.x64.dll";

                /// <summary>
                /// Source-generated stdcall bindings into the x64 DLL; the Arm64 class below binds
                /// the same two entry points in its own DLL.
                /// </summary>
                [LibraryImport(NativeMethods.X64.dllName)]
                [DefaultDllImportSearchPaths(dllImportSearchPath)]
                [UnmanagedCallConv(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
                public static partial void gpc_polygon_clip(NativeEnums.gpc_op set_operation, in NativeStructs.gpc_polygon subject_polygon, in NativeStructs.gpc_polygon clip_polygon, ref NativeStructs.gpc_polygon result_polygon, NativeDelegates.gpc_vertex_bulk_calloc_fn gpc_vertex_bulk_calloc);

                [LibraryImport(NativeMethods.X64.dllName)]
                [DefaultDllImportSearchPaths(dllImportSearchPath)]
                [UnmanagedCallConv(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
                public static partial void gpc_free_polygon(ref NativeStructs.gpc_polygon polygon);
            }

            private static partial class Arm64
            {
                private const string dllName = "PaintDotNet.Native.arm64.dll";

                [LibraryImport(NativeMethods.Arm64.dllName)]
                [DefaultDllImportSearchPaths(dllImportSearchPath)]
                [UnmanagedCallConv(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
                public static partial void gpc_polygon_clip(NativeEnums.gpc_op set_operation, in NativeStructs.gpc_polygon subject_polygon, in NativeStructs.gpc_polygon clip_polygon, ref NativeStructs.gpc_polygon result_polygon, NativeDelegates.gpc_vertex_bulk_calloc_fn gpc_vertex_bulk_calloc);

                [LibraryImport(NativeMethods.Arm64.dllName)]
                [DefaultDllImportSearchPaths(dllImportSearchPath)]
                [UnmanagedCallConv(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
                public static partial void gpc_free_polygon(ref NativeStructs.gpc_polygon polygon);
            }
        }
    }
}
