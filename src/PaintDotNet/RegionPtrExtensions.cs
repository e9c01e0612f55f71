/*
 * Adds bounds checks, clipped copying, offset views and slicing shortcuts to RegionPtr<T>.
 * CheckOffset is the core test, and VerifyOffset turns its false result into an index error. The
 * column and row checks apply the same unsigned-cast range test. CopyToClipped and the Slice
 * overloads narrow a region by passing a rectangle, or an offset and size, to the region's own
 * Slice. Every OffsetView overload ends in the RegionPtrOffsetView constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Rendering;

namespace PaintDotNet
{
    public static class RegionPtrExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool CheckOffset<T>(this RegionPtr<T> region, int x, int y)
            where T : unmanaged
        {
            // Casting to uint turns a negative coordinate into a huge value, so one < test per
            // axis rejects both negatives and values at or past the edge. For example, x = -1
            // becomes 4294967295 and fails.
            return
                (uint)x < region.Width &&
                (uint)y < region.Height;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool CheckOffset<T>(this RegionPtr<T> region, Point2Int32 offset)
            where T : unmanaged
        {
            return region.CheckOffset(offset.x, offset.y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyOffset<T>(this RegionPtr<T> region, int x, int y)
            where T : unmanaged
        {
            if (!region.CheckOffset(x, y))
            {
                // Raises an index error rather than an argument error, unlike the column and row
                // checks below.
                ExceptionUtil.ThrowIndexOutOfRangeException();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyOffset<T>(this RegionPtr<T> region, Point2Int32 offset)
            where T : unmanaged
        {
            region.VerifyOffset(offset.x, offset.y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyColumn<T>(this RegionPtr<T> region, int x)
            where T : unmanaged
        {
            if ((uint)x >= region.Width)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyColumnRange<T>(this RegionPtr<T> region, int x, int width)
            where T : unmanaged
        {
            // A range must start inside the region, so x == Width fails even when width is 0. The
            // checked context makes x + width raise OverflowException instead of wrapping. With
            // Width 10: x 8 and width 2 passes, but width 3 gives 11 and fails.
            if ((uint)x >= region.Width || width < 0 || (uint)checked(x + width) > region.Width)
            {
                ExceptionUtil.ThrowArgumentException();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyRow<T>(this RegionPtr<T> region, int y)
            where T : unmanaged
        {
            if ((uint)y >= region.Height)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void VerifyRowRange<T>(this RegionPtr<T> region, int y, int height)
            where T : unmanaged
        {
            // Same rule applied to rows, so a zero-height range starting at y == Height is
            // rejected too.
            if ((uint)y >= region.Height || height < 0 || (uint)checked(y + height) > region.Height)
            {
                ExceptionUtil.ThrowArgumentException();
            }
        }

        /// <summary>
        /// Multi-region copy. Copies as much as possible from one region to another, without exceeding bounds.
        /// </summary>
        public static void CopyToClipped<T>(this RegionPtr<T> src, RegionPtr<T> dst)
            where T : unmanaged
        {
            // Clipping to the smaller width and the smaller height copies the overlapping top-left
            // block. For example, a 100 x 50 src and an 80 x 60 dst copy 80 x 50.
            SizeInt32 size = SizeInt32.Min(src.Size, dst.Size);
            // Skips the copy when the clipped size has no area.
            if (size.HasArea)
            {
                src.Slice(size).CopyTo(dst.Slice(size));
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RegionPtrOffsetView<T> OffsetView<T>(this RegionPtr<T> region, Point2Int32 offset)
            where T : unmanaged
        {
            return new(region, offset);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RegionPtrOffsetView<T> OffsetView<T>(this RegionPtr<T> region, Vector2Int32 offset)
            where T : unmanaged
        {
            // Converts the vector to a point, so every offset form goes through the same
            // constructor.
            return region.OffsetView((Point2Int32)offset);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RegionPtrOffsetView<T> OffsetView<T>(this RegionPtr<T> region, int offsetX, int offsetY)
            where T : unmanaged
        {
            return region.OffsetView(new Point2Int32(offsetX, offsetY));
        }

        #region Slicing helpers

        /// <summary>
        /// Keeps everything from the offset to the bottom-right corner. A 100 x 50 region with
        /// offset (10, 5) gives the 90 x 45 rectangle at (10, 5).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RegionPtr<T> Slice<T>(this RegionPtr<T> region, Point2Int32 offset)
            where T : unmanaged
            => region.Slice(new RectInt32(offset.x, offset.y, region.Width - offset.x, region.Height - offset.y));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RegionPtr<T> Slice<T>(this RegionPtr<T> region, Point2Int32 offset, SizeInt32 size)
            where T : unmanaged
            => region.Slice(new(offset, size));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RegionPtr<T> Slice<T>(this RegionPtr<T> region, int offsetX, int offsetY, SizeInt32 size)
            where T : unmanaged
            => region.Slice(new(offsetX, offsetY, size));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RegionPtr<T> Slice<T>(this RegionPtr<T> region, Point2Int32 offset, int width, int height)
            where T : unmanaged
            => region.Slice(new(offset, new(width, height)));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RegionPtr<T> Slice<T>(this RegionPtr<T> region, int x, int y, int width, int height)
            where T : unmanaged
            => region.Slice(new(x, y, width, height));

        /// <summary>
        /// Anchored at (0, 0), which is how CopyToClipped cuts both regions down to their common
        /// size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RegionPtr<T> Slice<T>(this RegionPtr<T> region, SizeInt32 size)
            where T : unmanaged
            => region.Slice(new(Point2Int32.Zero, size));

        #endregion
    }
}
