/*
 * Adds shorthand operations to BooleanRegion: point tests, point enumeration through its scans, a
 * dilation that grows every scan rectangle and merges the result, and one-line Boolean
 * combinations with another region or a rectangle. Each combining method forwards to
 * BooleanRegion.Combine with the matching GeometryCombineMode.
 */
using PaintDotNet.Collections;
using PaintDotNet.Numerics;
using System.Collections.Generic;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Rendering
{
    internal static class BooleanRegionExtensions
    {
        public static bool ContainsPoint(this BooleanRegion region, int x, int y)
        {
            return region.ContainsPoint(new Point2Int32(x, y));
        }

        /// <summary>
        /// Enumerates the individual integer points covered by the region's scans, as expanded by
        /// ScansHelpers.
        /// </summary>
        public static IEnumerable<Point2Int32> GetPoints(this BooleanRegion region)
        {
            return ScansHelpers.ScansToPoints(region.GetScans());
        }

        /// <summary>
        /// Grows the region by d in every direction; an empty region is returned as is, since it
        /// has no scans to grow.
        /// </summary>
        public static BooleanRegion Dilate(this BooleanRegion region, int d)
        {
            if (region.IsEmpty)
            {
                return region;
            }
            else
            {
                using var scans = region.GetScans().ToPooledNativeList();

                using (var scansExtent = scans.AcquireExtent())
                {
                    // Each scan is read as four ints, so one vector add adjusts all of them in
                    // place: with d = 2, a scan (5, 5, 3, 1) becomes (3, 3, 7, 5), moving the
                    // first two values back by d and widening the last two by 2d.
                    var scansPtr4i = scansExtent.Extent.Cast<Vector128<int>>();
                    Operators.Add.Invoke(scansPtr4i, scansPtr4i, Vector128.Create(-d, -d, 2 * d, 2 * d));

                    // Grown rectangles can overlap, so they are unioned into a non-overlapping
                    // sorted set before the region is built.
                    using var dilatedScans = ScansHelpers.GetScansForUnionOfUnorganizedRects(scans);
                    return BooleanRegion.CreateFromNonOverlappingSortedScans(dilatedScans);
                }
            }
        }

        public static BooleanRegion Exclude(this BooleanRegion region1, BooleanRegion region2) => BooleanRegion.Combine(region1, GeometryCombineMode.Exclude, region2);
        public static BooleanRegion Exclude(this BooleanRegion region, RectInt32 rect) => BooleanRegion.Combine(region, GeometryCombineMode.Exclude, rect);
        public static BooleanRegion Intersect(this BooleanRegion region1, BooleanRegion region2) => BooleanRegion.Combine(region1, GeometryCombineMode.Intersect, region2);
        public static BooleanRegion Intersect(this BooleanRegion region, RectInt32 rect) => BooleanRegion.Combine(region, GeometryCombineMode.Intersect, rect);
        public static BooleanRegion Union(this BooleanRegion region1, BooleanRegion region2) => BooleanRegion.Combine(region1, GeometryCombineMode.Union, region2);
        public static BooleanRegion Union(this BooleanRegion region, RectInt32 rect) => BooleanRegion.Combine(region, GeometryCombineMode.Union, rect);
        public static BooleanRegion Xor(this BooleanRegion region1, BooleanRegion region2) => BooleanRegion.Combine(region1, GeometryCombineMode.Xor, region2);
        public static BooleanRegion Xor(this BooleanRegion region, RectInt32 rect) => BooleanRegion.Combine(region, GeometryCombineMode.Xor, rect);
    }
}
