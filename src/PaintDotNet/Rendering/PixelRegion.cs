/*
 * Represents immutable pixel sets through three private variants: one shared empty instance, a
 * single rectangle, and a geometry-backed region whose sorted, non-overlapping scans are either
 * supplied up front or computed on first use. The static factories pick the variant and return the
 * shared empty instance whenever the result has no pixels. Combine answers cases with an empty
 * operand or the same instance on both sides directly, and otherwise combines the two geometries.
 * Because no instance changes after construction, Combine can return its inputs as results and
 * scan lists can be shared with callers.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents an immutable set of pixels, stored either as a single rectangle or as
    /// a <see cref="GeometryList"/> with lazily computed non-overlapping scans.
    /// </summary>
    public abstract class PixelRegion
    {
        public abstract bool IsEmpty { get; }
        public abstract RectInt32 Bounds { get; }

        /// <summary>
        /// One shared instance stands for every empty result, so the factories and Combine return
        /// it rather than building empty objects.
        /// </summary>
        public static PixelRegion Empty => EmptyPixelRegion.Instance;

        public abstract bool ContainsPixel(Point2Int32 point);

        /// <summary>
        /// A private constructor plus the static Instance field make this a singleton.
        /// </summary>
        private sealed class EmptyPixelRegion
            : PixelRegion
        {
            private EmptyPixelRegion()
            {
            }

            public static readonly PixelRegion Instance = new EmptyPixelRegion();

            public override bool IsEmpty => true;

            public override RectInt32 Bounds => RectInt32.Empty;

            public override bool ContainsPixel(Point2Int32 point)
            {
                return false;
            }

            public override IReadOnlyList<RectInt32> GetScans()
            {
                return Array.Empty<RectInt32>();
            }

            public override GeometryList GetGeometry()
            {
                return GeometryList.Empty;
            }
        }

        /// <summary>
        /// Implements IReadOnlyList itself so GetScans can return the region as its own one-element
        /// scan list without allocating; the geometry is built and frozen once in the constructor.
        /// </summary>
        private sealed class RectPixelRegion
            : PixelRegion,
            IReadOnlyList<RectInt32>
        {
            private RectInt32 rect;
            private GeometryList geometry;

            public RectPixelRegion(RectInt32 rect)
            {
                this.rect = rect;
                this.geometry = new GeometryList(rect).EnsureFrozen();
            }

            public override bool IsEmpty => rect.IsEmpty;

            public override RectInt32 Bounds => rect;

            public override bool ContainsPixel(Point2Int32 point)
            {
                return rect.Contains(point);
            }

            public override IReadOnlyList<RectInt32> GetScans()
            {
                return this;
            }

            public override GeometryList GetGeometry()
            {
                return geometry;
            }

            #region IReadOnlyList<RectInt32>
            int IReadOnlyCollection<RectInt32>.Count => 1;

            RectInt32 IReadOnlyList<RectInt32>.this[int index]
            {
                get
                {
                    // The list has exactly one element, so any index other than 0 is out of range.
                    if (index != 0)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    return this.rect;
                }
            }

            IEnumerator<RectInt32> IEnumerable<RectInt32>.GetEnumerator()
            {
                yield return this.rect;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                yield return this.rect;
            }
            #endregion
        }

        /// <summary>
        /// Holds a frozen geometry list as the source of truth; the scan list is derived from it
        /// lazily unless a factory already had sorted scans to hand over.
        /// </summary>
        private sealed class ComplexPixelRegion
            : PixelRegion
        {
            private GeometryList geometry;
            /// <summary>
            /// Null until GetScans computes it; once set, it must be sorted by top-left and free of
            /// overlaps, because ContainsPixel stops at the first scan past the queried row.
            /// </summary>
            private IReadOnlyList<RectInt32>? nonOverlappingSortedScans;

            public static ComplexPixelRegion FromGeometry(GeometryList geometry)
            {
                return new ComplexPixelRegion(geometry);
            }

            public static ComplexPixelRegion FromNonOverlappingScans(IEnumerable<RectInt32> scans)
            {
                // The input is copied into a new list, so sorting and consolidating in place never
                // touch the caller's sequence.
                List<RectInt32> scansList = scans.ToList();
                ScansHelpers.SortScansByTopLeft(scansList);
                ScansHelpers.ConsolidateSortedScansInPlace(scansList);

                GeometryList geometry = GeometryList.FromNonOverlappingSortedScans(scansList).EnsureFrozen();
                // Trimming after the geometry is built drops spare capacity before the list
                // becomes the region's long-lived scan list.
                scansList.TrimExcess();
                IReadOnlyList<RectInt32> scansReadOnlyList = scansList;
                return new ComplexPixelRegion(geometry, ref scansReadOnlyList);
            }

            /// <summary>
            /// The caller vouches for the order: the scans are copied into an array but neither
            /// sorted nor consolidated.
            /// </summary>
            public static ComplexPixelRegion FromNonOverlappingSortedScans(IEnumerable<RectInt32> scans)
            {
                RectInt32[] scansArray = scans.ToArrayEx();
                GeometryList geometry = GeometryList.FromNonOverlappingSortedScans(scansArray).EnsureFrozen();
                IReadOnlyList<RectInt32> scansList = scansArray;
                return new ComplexPixelRegion(geometry, ref scansList);
            }

            /// <summary>
            /// Takes ownership of the caller's list: the constructor sets scans to null, so the
            /// caller cannot keep modifying a list the region now stores.
            /// </summary>
            public static ComplexPixelRegion FromNonOverlappingSortedScans(ref IReadOnlyList<RectInt32> scans)
            {
                GeometryList geometry = GeometryList.FromNonOverlappingSortedScans(scans);
                return new ComplexPixelRegion(geometry, ref scans);
            }

            private ComplexPixelRegion(GeometryList geometry)
            {
                // The region keeps the result of ToFrozen, and no scan list is known yet, so
                // GetScans will derive one from the geometry.
                this.geometry = Validate.IsNotNull(geometry, nameof(geometry)).ToFrozen();
                this.nonOverlappingSortedScans = null;
            }

            private ComplexPixelRegion(GeometryList geometry, ref IReadOnlyList<RectInt32> scans)
            {
                Validate.Begin()
                    .IsNotNull(geometry, nameof(geometry))
                    .IsNotNull(scans, nameof(scans))
                    .Check();

                this.geometry = geometry.ToFrozen();
                this.nonOverlappingSortedScans = scans;
                // Clearing the caller's variable completes the hand-over of the list.
                scans = null;
            }

            public override bool IsEmpty => this.geometry.IsEmpty;

            public override RectInt32 Bounds
            {
                get
                {
                    // An empty geometry returns RectInt32.Empty rather than converting its bounds
                    // with Int32Bound.
                    if (IsEmpty)
                    {
                        return RectInt32.Empty;
                    }
                    else
                    {
                        return this.geometry.Bounds.Int32Bound;
                    }
                }
            }

            public override bool ContainsPixel(Point2Int32 point)
            {
                var scans = GetScans();
                // GetScansStartIndex gives where the search begins for row point.y; since scans
                // are sorted by top, the loop can stop at the first scan whose top is greater than
                // point.y, for example top 6 when y is 5.
                int scansStartIndex = ScansHelpers.GetScansStartIndex(scans, point.y);

                for (int i = scansStartIndex, n = scans.Count; i < n; ++i)
                {
                    RectInt32 scan = scans[i];

                    if (scan.Top > point.y)
                    {
                        break;
                    }
                    else if (scan.Contains(point))
                    {
                        return true;
                    }
                }

                return false;
            }

            public override IReadOnlyList<RectInt32> GetScans()
            {
                // Lazily compute this
                if (this.nonOverlappingSortedScans is null)
                {
                    // Double-checked locking: the second null test stops a thread that waited on
                    // the lock from recomputing scans another thread already stored.
                    lock (this)
                    {
                        if (this.nonOverlappingSortedScans is null)
                        {
                            this.nonOverlappingSortedScans = this.geometry.GetInteriorScans();
                        }
                    }
                }

                return this.nonOverlappingSortedScans;
            }

            public override GeometryList GetGeometry()
            {
                return this.geometry;
            }

        }

        private protected PixelRegion()
        {
        }

        public static PixelRegion Create(RectInt32 rect)
        {
            // Empty rectangles map to the shared empty instance, so a RectPixelRegion built here
            // holds a non-empty rectangle.
            if (rect.IsEmpty)
            {
                return Empty;
            }
            else
            {
                return new RectPixelRegion(rect);
            }
        }

        public static PixelRegion Create(GeometryList geometry)
        {
            if (geometry.IsEmpty)
            {
                return Empty;
            }
            else
            {
                return ComplexPixelRegion.FromGeometry(geometry);
            }
        }

        public static PixelRegion CreateFromNonOverlappingPixels(IEnumerable<Point2Int32> nonOverlappingPixels)
        {
            var scansList = new List<RectInt32>();

            // When the pixel count is known up front, the list is pre-sized to it so adding scans
            // does not grow it repeatedly.
            if (nonOverlappingPixels is ICollection<Point2Int32> nonOverlappingPixelsCollection)
            {
                scansList.Capacity = nonOverlappingPixelsCollection.Count;
            }

            scansList.AddRange(ScansHelpers.PixelsToScans(nonOverlappingPixels));
            // No pixels means no scans, so the shared empty instance is returned before any
            // sorting.
            if (scansList.Count == 0)
            {
                return Empty;
            }

            var scansListStruct = scansList.AsStruct();
            // Sorting and consolidating work in place on scansList's storage; the same list is
            // then trimmed and handed to the region by ref, which nulls scans afterwards.
            ScansHelpers.SortScansByTopLeft(scansListStruct);
            ScansHelpers.ConsolidateSortedScansInPlace(scansListStruct);
            scansList.TrimExcess();
            var scans = (IReadOnlyList<RectInt32>)scansList;
            var newRegion = ComplexPixelRegion.FromNonOverlappingSortedScans(ref scans);
            if (!newRegion.IsEmpty)
            {
                return newRegion;
            }
            else
            {
                return Empty;
            }
        }

        public static PixelRegion CreateFromNonOverlappingScans(IEnumerable<RectInt32> nonOverlappingScans)
        {
            // FromNonOverlappingScans sorts and consolidates; an empty result still maps to the
            // shared empty instance.
            var newRegion = ComplexPixelRegion.FromNonOverlappingScans(nonOverlappingScans);
            if (!newRegion.IsEmpty)
            {
                return newRegion;
            }
            else
            {
                return Empty;
            }
        }

        public static PixelRegion CreateFromNonOverlappingSortedScans(IEnumerable<RectInt32> nonOverlappingSortedScans)
        {
            // No sorting happens here; the input must already be sorted by top-left, since
            // ContainsPixel relies on that order.
            var newRegion = ComplexPixelRegion.FromNonOverlappingSortedScans(nonOverlappingSortedScans);
            if (!newRegion.IsEmpty)
            {
                return newRegion;
            }
            else
            {
                return Empty;
            }
        }

        /// <summary>
        /// Creates a new region by combining a region and a rectangle via a supplied combine mode.
        /// </summary>
        /// <param name="region1">The region.</param>
        /// <param name="mode">The combine mode.</param>
        /// <param name="rect">The rectangle.</param>
        /// <returns>An immutable pixel region.</returns>
        /// <exception cref="InvalidEnumArgumentException">
        /// <paramref name="mode"/> is not a valid <see cref="GeometryCombineMode"/> value.
        /// </exception>
        public static PixelRegion Combine(PixelRegion region1, GeometryCombineMode mode, RectInt32 rect)
        {
            if (rect.IsEmpty)
            {
                // With an empty rectangle, union, xor and exclude leave region1's pixels unchanged
                // and intersect leaves none; an unknown mode still throws.
                switch (mode)
                {
                    case GeometryCombineMode.Union:
                    case GeometryCombineMode.Xor:
                    case GeometryCombineMode.Exclude:
                        return region1;

                    case GeometryCombineMode.Intersect:
                        return Empty;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
                }
            }

            // Create cannot return Empty here because the rectangle is non-empty, so the general
            // overload receives a RectPixelRegion.
            PixelRegion region2 = Create(rect);

            return Combine(region1, mode, region2);
        }

        /// <summary>
        /// Creates a new region by combining two regions via a supplied combine mode.
        /// </summary>
        /// <param name="region1">The first region.</param>
        /// <param name="mode">The combine mode.</param>
        /// <param name="region2">The second region.</param>
        /// <returns>An immutable pixel region.</returns>
        /// <exception cref="InvalidEnumArgumentException">
        /// <paramref name="mode"/> is not a valid <see cref="GeometryCombineMode"/> value.
        /// </exception>
        public static PixelRegion Combine(PixelRegion region1, GeometryCombineMode mode, PixelRegion region2)
        {
            Validate.Begin()
                .IsNotNull(region1, nameof(region1))
                .IsNotNull(region2, nameof(region2))
                .Check();

            // When both regions are empty the result is empty for any mode value.
            if (region1.IsEmpty && region2.IsEmpty)
            {
                return Empty;
            }
            else if (region1.IsEmpty)
            {
                // With region1 empty, union and xor yield region2, while intersect and exclude
                // (region1 minus region2) yield nothing.
                switch (mode)
                {
                    case GeometryCombineMode.Union:
                        return region2;

                    case GeometryCombineMode.Intersect:
                        return Empty;

                    case GeometryCombineMode.Xor:
                        return region2;

                    case GeometryCombineMode.Exclude:
                        return Empty;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
                }
            }
            else if (region2.IsEmpty)
            {
                // With region2 empty, union, xor and exclude leave region1 as it is; intersect
                // yields nothing.
                switch (mode)
                {
                    case GeometryCombineMode.Union:
                        return region1;

                    case GeometryCombineMode.Intersect:
                        return Empty;

                    case GeometryCombineMode.Xor:
                        return region1;

                    case GeometryCombineMode.Exclude:
                        return region1;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
                }
            }
            else if (ReferenceEquals(region1, region2))
            {
                // For the same instance, A union A and A intersect A are A, while A xor A and A
                // minus A are empty; returning region1 itself works because regions are immutable.
                switch (mode)
                {
                    case GeometryCombineMode.Union:
                    case GeometryCombineMode.Intersect:
                        return region1;

                    case GeometryCombineMode.Xor:
                    case GeometryCombineMode.Exclude:
                        return Empty;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
                }
            }
            else
            {
                // Fallback to GeometryLists.
                GeometryList geometry1 = region1.GetGeometry();
                // The general case combines the geometries, freezes the result, and wraps it in a
                // ComplexPixelRegion whose scans are computed on first use.
                GeometryList geometry2 = region2.GetGeometry();

                GeometryList? combinedGeometry = GeometryList.Combine(geometry1, mode, geometry2)
                    .EnsureFrozen();

                // A combination such as intersecting two disjoint regions can produce an empty
                // geometry, which maps to the shared empty instance.
                if (!combinedGeometry.IsEmpty)
                {
                    return ComplexPixelRegion.FromGeometry(combinedGeometry);
                }
                else
                {
                    return Empty;
                }
            }
        }

        /// <summary>
        /// Gets the pixel coverage as a sequence of non-overlapping rectangular scans.
        /// </summary>
        public abstract IReadOnlyList<RectInt32> GetScans();

        /// <summary>
        /// Gets the pixel coverage as a GeometryList.
        /// </summary>
        public abstract GeometryList GetGeometry();
    }
}
