/*
 * Combines two sets of polygon contours, a subject and a clip, with a Boolean union, intersection,
 * xor or exclusion, and returns the resulting contours. The public entry forwards to a GPC-based
 * routine. That routine first counts the non-empty contours on each side. When one side is empty
 * it answers directly, returning nothing or copies of the other side. Otherwise it builds native
 * gpc_polygon structures over pinned input memory and runs the native clipper, which calls back
 * into a local function so that result vertices are allocated from a managed allocator rather than
 * by GPC.
 */
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

using PaintDotNet.SystemLayer.GpcWrapper;
using static PaintDotNet.SystemLayer.GpcWrapper.NativeConstants;

namespace PaintDotNet.SystemLayer;

internal static class FastMath
{
    /// <summary>
    /// Null and empty contours in either list are ignored.
    /// </summary>
    public static IReadOnlyList<PooledNativeList<Point2Double>> CombinePolyLists(
        IReadOnlyList<IPinnableReadOnlyList<Point2Double>> subject,
        GeometryCombineMode op,
        IReadOnlyList<IPinnableReadOnlyList<Point2Double>> clip)
    {
        return CombinePolyListsUsingGpc(subject, op, clip);
    }

    private unsafe static IReadOnlyList<PooledNativeList<Point2Double>> CombinePolyListsUsingGpc(
        IReadOnlyList<IPinnableReadOnlyList<Point2Double>> subject,
        GeometryCombineMode op,
        IReadOnlyList<IPinnableReadOnlyList<Point2Double>> clip)
    {
        // These counts size the native contour arrays and bound the cleanup loops, so the fill
        // loops below must skip exactly the same null or empty entries.
        int subjectPolyCount = 0;
        for (int i = 0, n = subject.Count; i < n; ++i)
        {
            var curSubject = subject[i];
            if (curSubject is not null && curSubject.Count > 0)
            {
                ++subjectPolyCount;
            }
        }

        int clipPolyCount = 0;
        for (int i = 0, n = clip.Count; i < n; ++i)
        {
            var curClip = clip[i];
            if (curClip is not null && curClip.Count > 0)
            {
                ++clipPolyCount;
            }
        }

        // With nothing on either side the result is empty for any op, before op is validated.
        if (subjectPolyCount == 0 && clipPolyCount == 0)
        {
            return [];
        }

        if (subjectPolyCount == 0)
        {
            // Subject empty: Exclude (subject minus clip) and Intersect yield nothing, while Union
            // and Xor equal the clip. For example, a clip holding two non-empty contours and one
            // null gives two copies.
            switch (op)
            {
                case GeometryCombineMode.Exclude:
                case GeometryCombineMode.Intersect:
                    return [];

                case GeometryCombineMode.Union:
                case GeometryCombineMode.Xor:
                    {
                        // clip.Count is an upper bound on the kept contours; TrimExcess drops the
                        // unused capacity once null and empty entries have been skipped.
                        var r = PooledArrayList<PooledNativeList<Point2Double>>.Get(clip.Count);
                        for (int i = 0, n = clip.Count; i < n; ++i)
                        {
                            var curClip = clip[i];
                            if (curClip is not null && curClip.Count > 0)
                            {
                                r.Add(curClip.ToPooledNativeList());
                            }
                        }

                        r.TrimExcess();
                        return r;
                    }

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(op, nameof(op));
            }
        }
        else if (clipPolyCount == 0)
        {
            // Clip empty: removing, merging or xor-ing with nothing leaves the subject, so only
            // Intersect is empty.
            switch (op)
            {
                case GeometryCombineMode.Intersect:
                    return [];

                case GeometryCombineMode.Union:
                case GeometryCombineMode.Xor:
                case GeometryCombineMode.Exclude:
                    {
                        var r = PooledArrayList<PooledNativeList<Point2Double>>.Get(subject.Count);
                        for (int i = 0, n = subject.Count; i < n; ++i)
                        {
                            var curSubject = subject[i];
                            if (curSubject is not null && curSubject.Count > 0)
                            {
                                r.Add(curSubject.ToPooledNativeList());
                            }
                        }

                        r.TrimExcess();
                        return r;
                    }

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(op, nameof(op));
            }
        }
        else
        {
            // Both sides are non-empty here, so the native clipper is needed and op must map to a
            // GPC operation.
            gpc_op gpcOp;

            switch (op)
            {
                case GeometryCombineMode.Exclude:
                    gpcOp = gpc_op.GPC_DIFF;
                    break;

                case GeometryCombineMode.Intersect:
                    gpcOp = gpc_op.GPC_INT;
                    break;

                case GeometryCombineMode.Union:
                    gpcOp = gpc_op.GPC_UNION;
                    break;

                case GeometryCombineMode.Xor:
                    gpcOp = gpc_op.GPC_XOR;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(op, nameof(op));
            }

            var gpcSubject = default(NativeStructs.gpc_polygon);
            var gpcClip = default(NativeStructs.gpc_polygon);
            var gpcResult = default(NativeStructs.gpc_polygon);

            // Rented arrays can be longer than requested; only the first subjectPolyCount and
            // clipPolyCount slots are used.
            var subjectHandles = ArrayPool<MemoryHandle>.Shared.Rent(subjectPolyCount);
            var clipHandles = ArrayPool<MemoryHandle>.Shared.Rent(clipPolyCount);

            // Result vertex arrays come from this allocator through HandleVertexAlloc.
            using var gpcVertexAllocator = new NativeManagedArrayAllocator<Point2Double>();

            try
            {
                int subjectPolyCounter = 0;

                gpcSubject.num_contours = subjectPolyCount;
                // Zero-filled hole flags mark every subject contour as a non-hole; the explicit
                // FALSE on the first entry repeats that.
                gpcSubject.prgIsHole = (TerraFX.Interop.Windows.BOOL*)MemoryUtil.Allocate(checked((ulong)subjectPolyCount * sizeof(int)), zeroFill: true);
                *gpcSubject.prgIsHole = TerraFX.Interop.Windows.BOOL.FALSE;
                // Each slot gets its vertex count and a pointer into pinned managed memory in the
                // loop below.
                gpcSubject.prgContour = (NativeStructs.gpc_vertex_list*)MemoryUtil.Allocate(checked((ulong)subjectPolyCount * (ulong)sizeof(NativeStructs.gpc_vertex_list)), zeroFill: true);

                for (int i = 0, n = subject.Count; i < n; ++i)
                {
                    IPinnableReadOnlyList<Point2Double> subjectPoly = subject[i];
                    if (subjectPoly is not null && subjectPoly.Count > 0)
                    {
                        // Pinning lets GPC read the caller's points in place without copying. The
                        // handle is kept so the finally block can unpin it.
                        subjectHandles[subjectPolyCounter] = subjectPoly.Pin();
                        gpcSubject.prgContour[subjectPolyCounter].num_vertices = subjectPoly.Count;
                        gpcSubject.prgContour[subjectPolyCounter].prgVertex = (Point2Double*)subjectHandles[subjectPolyCounter].Pointer;
                        ++subjectPolyCounter;
                    }
                }

                int clipPolyCounter = 0;

                gpcClip.num_contours = clipPolyCount;
                // Clip contours get the same non-hole flags, zero-filled contour array and pinning
                // as the subject.
                gpcClip.prgIsHole = (TerraFX.Interop.Windows.BOOL*)MemoryUtil.Allocate(checked((ulong)clipPolyCount * sizeof(int)), zeroFill: true);
                *gpcClip.prgIsHole = TerraFX.Interop.Windows.BOOL.FALSE;
                gpcClip.prgContour = (NativeStructs.gpc_vertex_list*)MemoryUtil.Allocate(checked((ulong)clipPolyCount * (ulong)sizeof(NativeStructs.gpc_vertex_list)), zeroFill: true);

                for (int i = 0, n = clip.Count; i < n; ++i)
                {
                    IPinnableReadOnlyList<Point2Double> clipPoly = clip[i];
                    if (clipPoly is not null && clipPoly.Count > 0)
                    {
                        clipHandles[clipPolyCounter] = clipPoly.Pin();
                        gpcClip.prgContour[clipPolyCounter].num_vertices = clipPoly.Count;
                        gpcClip.prgContour[clipPolyCounter].prgVertex = (Point2Double*)clipHandles[clipPolyCounter].Pointer;
                        ++clipPolyCounter;
                    }
                }

                try
                {
                    // The delegate is held in a local and kept alive across the native call, so
                    // the garbage collector cannot reclaim it while native code may still invoke
                    // it.
                    var allocHandler = new NativeDelegates.gpc_vertex_bulk_calloc_fn(HandleVertexAlloc);
                    NativeMethods.gpc_polygon_clip(gpcOp, in gpcSubject, in gpcClip, ref gpcResult, allocHandler);
                    GC.KeepAlive(allocHandler);
                }
                catch (OutOfMemoryException ex)
                {
                    // Rethrown with the input sizes added, keeping the native failure as the inner
                    // exception.
                    throw new OutOfMemoryException($"GPC threw an OutOfMemoryException. Subject: {subject.Count} polys, {subject.Sum(l => l.Count)} points. Clip: {clip.Count} polys, {clip.Sum(l => l.Count)} points.", ex);
                }

                // These are the arrays HandleVertexAlloc handed to GPC, now filled with the result
                // vertices.
                var managedArrays = gpcVertexAllocator.GetManagedArrays();

                // The vertex arrays belong to the allocator, so gpc_free_polygon must not free them
                for (int i = 0; i < gpcResult.num_contours; ++i)
                {
                    gpcResult.prgContour[i].prgVertex = null;
                }

                return managedArrays;
            }
            finally
            {
                // Runs on success and failure alike. On success the vertex pointers were nulled
                // first, so only GPC's own contour and hole arrays are released here; if clipping
                // never ran, gpcResult is still default.
                NativeMethods.gpc_free_polygon(ref gpcResult);

                // Unpins the inputs only after GPC is done with them.
                for (int i = 0; i < clipPolyCount; ++i)
                {
                    clipHandles[i].Dispose();
                }

                // These pointers stay null if an earlier allocation threw, so only buffers that
                // were actually allocated are freed.
                if ((nuint)gpcClip.prgContour != 0)
                {
                    MemoryUtil.Free((nint)gpcClip.prgContour);
                    gpcClip.prgContour = null;
                }

                if ((nuint)gpcClip.prgIsHole != 0)
                {
                    MemoryUtil.Free((nint)gpcClip.prgIsHole);
                    gpcClip.prgIsHole = null;
                }

                for (int i = 0; i < subjectPolyCount; ++i)
                {
                    subjectHandles[i].Dispose();
                }

                if ((nuint)gpcSubject.prgContour != 0)
                {
                    MemoryUtil.Free((nint)gpcSubject.prgContour);
                    gpcSubject.prgContour = null;
                }

                if ((nuint)gpcSubject.prgIsHole != 0)
                {
                    MemoryUtil.Free((nint)gpcSubject.prgIsHole);
                    gpcSubject.prgIsHole = null;
                }

                // Clearing removes the stale MemoryHandle values before the arrays go back to the
                // shared pool.
                ArrayPool<MemoryHandle>.Shared.Return(clipHandles, clearArray: true);
                ArrayPool<MemoryHandle>.Shared.Return(subjectHandles, clearArray: true);
            }

            // GPC calls this once it knows each output contour's vertex count. Every contour's
            // prgVertex is pointed at allocator memory, so GPC writes the result straight into
            // arrays that outlive gpc_free_polygon.
            void HandleVertexAlloc(ref NativeStructs.gpc_polygon polygon)
            {
                for (int i = 0; i < polygon.num_contours; ++i)
                {
                    polygon.prgContour[i].prgVertex = (Point2Double*)gpcVertexAllocator.AllocateArray(polygon.prgContour[i].num_vertices);
                }
            }
        }
    }
}
