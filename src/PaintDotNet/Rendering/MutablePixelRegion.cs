/*
 * Holds a PixelRegion that several threads can read and change, guarded by a reader/writer lock.
 * Queries such as IsEmpty, Bounds, ContainsPixel, GetGeometry, GetScans and GetSnapshot take the
 * read lock. Clear, CombineWith and ReplaceWith take the write lock and assign a new region to the
 * field. Pixel and rectangle edits all funnel into CombineWith(PixelRegion, ...), so they pass
 * through one locked assignment. Empty inputs to the constructor and ReplaceWith are stored as
 * PixelRegion.Empty.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Threading;
using SafeReaderWriterLock = PaintDotNet.Threading.SafeReaderWriterLockSlim;
using System.Collections.Generic;

namespace PaintDotNet.Rendering
{
    public sealed class MutablePixelRegion
    {
        private PixelRegion region;
        private readonly SafeReaderWriterLock rwLock = new SafeReaderWriterLock();

        public MutablePixelRegion()
        {
            this.region = PixelRegion.Empty;
        }

        public MutablePixelRegion(RectInt32 rect)
        {
            this.region = PixelRegion.Create(rect);
        }

        public MutablePixelRegion(PixelRegion region)
        {
            // An empty argument is stored as the shared PixelRegion.Empty instead of the caller's
            // object, which matches ReplaceWith.
            this.region = Validate.IsNotNull(region, "region").IsEmpty ? PixelRegion.Empty : region;
        }

        public bool IsEmpty
        {
            get
            {
                using (rwLock.UseReadLock())
                {
                    return this.region.IsEmpty;
                }
            }
        }

        public RectInt32 Bounds
        {
            get
            {
                using (rwLock.UseReadLock())
                {
                    return this.region.Bounds;
                }
            }
        }

        internal void AddPixel(Point2Int32 point)
        {
            // Unions a 1x1 rectangle at the point, so (3,4) adds the single pixel at x=3, y=4; the
            // write lock is taken inside CombineWith.
            CombineWith(new RectInt32(point, new SizeInt32(1, 1)), GeometryCombineMode.Union);
        }

        public void Clear()
        {
            using (rwLock.UseWriteLock())
            {
                this.region = PixelRegion.Empty;
            }
        }

        public void CombineWith(RectInt32 rect, GeometryCombineMode mode)
        {
            var rhsRegion = PixelRegion.Create(rect);
            CombineWith(rhsRegion, mode);
        }

        public void CombineWith(PixelRegion region, GeometryCombineMode mode)
        {
            // Checked before taking the write lock, so a null argument throws without blocking
            // readers.
            Validate.IsNotNull(region, "region");

            using (rwLock.UseWriteLock())
            {
                // PixelRegion.Combine builds the new region from the current one and the argument,
                // and the result is what later readers and snapshots see.
                this.region = PixelRegion.Combine(this.region, mode, region);
            }
        }

        public bool ContainsPixel(Point2Int32 point)
        {
            using (rwLock.UseReadLock())
            {
                return this.region.ContainsPixel(point.x, point.y);
            }
        }

        public GeometryList GetGeometry()
        {
            using (rwLock.UseReadLock())
            {
                return this.region.GetGeometry();
            }
        }

        /// <summary>
        /// Gets the individual scans that make up this region.
        /// </summary>
        public IReadOnlyList<RectInt32> GetScans()
        {
            using (rwLock.UseReadLock())
            {
                return this.region.GetScans();
            }
        }

        public PixelRegion GetSnapshot()
        {
            using (rwLock.UseReadLock())
            {
                // Returns the reference held at this moment; later writes on this object reassign
                // the field, so the caller's reference is not replaced under it.
                return this.region;
            }
        }

        internal void RemovePixel(Point2Int32 point)
        {
            CombineWith(ScansHelpers.PixelToRect(point), GeometryCombineMode.Exclude);
        }

        public void ReplaceWith(RectInt32 rect)
        {
            var rhsRegion = PixelRegion.Create(rect);
            ReplaceWith(rhsRegion);
        }

        public void ReplaceWith(PixelRegion region)
        {
            Validate.IsNotNull(region, "region");

            using (rwLock.UseWriteLock())
            {
                if (region.IsEmpty)
                {
                    this.region = PixelRegion.Empty;
                }
                else
                {
                    this.region = region;
                }
            }
        }
    }
}
