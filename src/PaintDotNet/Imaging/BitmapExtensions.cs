using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using PDNWin32 = PaintDotNet.Windows.Win32;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Helpers for working with something that implements <see cref="IBitmap"/>.
    /// </summary>
    public static partial class BitmapExtensions
    {
        /// <summary>
        /// Creates a window on <paramref name="bitmap"/> with the specified rectangle.
        /// </summary>
        /// <param name="bitmap">The bitmap to create a window on.</param>
        /// <param name="rect">The region to create a window within.</param>
        /// <returns>An <see cref="IBitmap"/> for the window.</returns>
        /// <remarks>
        /// The window remains valid as long as the source <paramref name="bitmap"/> remains valid, but no longer.
        /// You must continue to hold onto a reference to the source <paramref name="bitmap"/> to ensure that it
        /// remains valid for the lifetime of the window.
        /// </remarks>
        public static IBitmap CreateWindow(this IBitmap bitmap, RectInt32 rect)
        {
            // Window bitmaps that can make their own windows are asked first; BitmapWindow is the
            // general fallback.
            Validate.IsNotNull(bitmap);

            using RefHandle<IBitmapCreateWindow> asBitmapCreateWindow = bitmap.TryCastOrCreateRef<IBitmapCreateWindow>();

            if (asBitmapCreateWindow.Ref is not null)
            {
                return asBitmapCreateWindow.Ref.CreateWindow(rect);
            }

            return new BitmapWindow(bitmap, rect);
        }

        /// <summary>
        /// Creates a window on <paramref name="bitmap"/> with the specified offset.
        /// </summary>
        /// <param name="bitmap">The bitmap to create a window on.</param>
        /// <param name="offset">The X, Y coordinate of the top-left corner of the window.</param>
        /// <returns>An <see cref="IBitmap"/> for the window.</returns>
        /// <inheritdoc cref="CreateWindow(IBitmap,RectInt32)"/>
        public static IBitmap CreateWindow(this IBitmap bitmap, Point2Int32 offset)
        {
            // The window runs from offset to the bottom-right corner. Example: size 100x80 at
            // offset (10,20) gives width 90 and height 60. An offset past the edge gives a
            // negative size.
            SizeInt32 size = bitmap.Size;
            return bitmap.CreateWindow(new RectInt32(offset, size.Width - offset.X, size.Height - offset.Y));
        }

        /// <summary>
        /// Creates a window on <paramref name="bitmap"/> with the specified width and height.
        /// </summary>
        /// <param name="bitmap">The bitmap to create a window on.</param>
        /// <param name="size">The width and height of the window.</param>
        /// <returns>An <see cref="IBitmap"/> for the window.</returns>
        /// <inheritdoc cref="CreateWindow(IBitmap,RectInt32)"/>
        public static IBitmap CreateWindow(this IBitmap bitmap, SizeInt32 size)
        {
            // The window is anchored at the origin.
            return bitmap.CreateWindow(new RectInt32(0, 0, size));
        }

        /// <summary>
        /// Creates a window on <paramref name="bitmap"/> with the specified rectangle.
        /// </summary>
        /// <param name="bitmap">The bitmap to create a window on.</param>
        /// <param name="rect">The region to create a window within.</param>
        /// <returns>An <see cref="IBitmap"/> for the window.</returns>
        /// <inheritdoc cref="CreateWindow(IBitmap,RectInt32)"/>
        public static IBitmap<TPixel> CreateWindow<TPixel>(this IBitmap<TPixel> bitmap, RectInt32 rect)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using RefHandle<IBitmapCreateWindow<TPixel>> asBitmapCreateWindow = bitmap.TryCastOrCreateRef<IBitmapCreateWindow<TPixel>>();

            if (asBitmapCreateWindow.Ref is not null)
            {
                return asBitmapCreateWindow.Ref.CreateWindow(rect);
            }

            return new BitmapWindow<TPixel>(bitmap, rect);
        }

        /// <summary>
        /// Creates a window on <paramref name="bitmap"/> with the specified offset.
        /// The window extends to the bottom-right edge of the <paramref name="bitmap"/>.
        /// </summary>
        /// <param name="bitmap">The bitmap to create a window on.</param>
        /// <param name="offset">The X, Y coordinate of the top-left corner of the window.</param>
        /// <returns>An <see cref="IBitmap{TPixel}"/> for the window.</returns>
        /// <inheritdoc cref="CreateWindow{TPixel}(IBitmap{TPixel},RectInt32)"/>
        public static IBitmap<TPixel> CreateWindow<TPixel>(this IBitmap<TPixel> bitmap, Point2Int32 offset)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            SizeInt32 size = bitmap.Size;
            // Same bottom-right extent rule as the non-generic overload: 100x80 at (10,20) gives
            // 90x60.
            return bitmap.CreateWindow(new RectInt32(offset, size.Width - offset.X, size.Height - offset.Y));
        }

        /// <summary>
        /// Creates a window on <paramref name="bitmap"/> with the specified size.
        /// </summary>
        /// <param name="bitmap">The bitmap to create a window on.</param>
        /// <param name="size">The width and height of the window.</param>
        /// <returns>An <see cref="IBitmap"/> for the window.</returns>
        /// <inheritdoc cref="CreateWindow(IBitmap,RectInt32)"/>
        public static IBitmap<TPixel> CreateWindow<TPixel>(this IBitmap<TPixel> bitmap, SizeInt32 size)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return bitmap.CreateWindow(new RectInt32(0, 0, size));
        }

        /// <summary>
        /// Locks the entire extent of a bitmap for pixel-level access.
        /// </summary>
        /// <param name="bitmap">The bitmap to lock.</param>
        /// <param name="lockOptions">The options for the lock.</param>
        /// <returns>An <see cref="IBitmapLock"/> instance. You must <see cref="IDisposable.Dispose()"/> of this when done.</returns>
        /// <inheritdoc cref="IBitmap.Lock(RectInt32, BitmapLockOptions)"/>
        public static IBitmapLock Lock(this IBitmap bitmap, BitmapLockOptions lockOptions)
        {
            Validate.IsNotNull(bitmap);

            var bitmapSize = bitmap.Size;
            var rect = new RectInt32(0, 0, bitmapSize.Width, bitmapSize.Height);

            return bitmap.Lock(rect, lockOptions);
        }

        /// <summary>
        /// Locks the entire extent of a bitmap (with pixel type <typeparamref name="TPixel"/>) for pixel-level access.
        /// </summary>
        /// <param name="bitmap">The bitmap to lock.</param>
        /// <param name="lockOptions">The options for the lock.</param>
        /// <returns>An <see cref="IBitmapLock{TPixel}"/> instance. You must <see cref="IDisposable.Dispose()"/> of this when done.</returns>
        /// <inheritdoc cref="IBitmap.Lock(RectInt32, BitmapLockOptions)"/>
        public static IBitmapLock<TPixel> Lock<TPixel>(this IBitmap<TPixel> bitmap, BitmapLockOptions lockOptions)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(bitmap);

            var bitmapSize = bitmap.Size;
            var rect = new RectInt32(0, 0, bitmapSize.Width, bitmapSize.Height);

            return bitmap.Lock(rect, lockOptions);
        }

        /// <summary>
        /// If the bitmap already is a lock it is reused without owning it (false), so disposing the
        /// handle leaves it alone. Otherwise the new full-size lock is owned (true) and released
        /// with the handle.
        /// </summary>
        internal static RefHandle<IBitmapLock> LockFast(this IBitmap bitmap, BitmapLockOptions lockOptions)
        {
            if (bitmap is IBitmapLock bl)
            {
                return RefHandle.Create(bl, false);
            }
            else
            {
                return RefHandle.Create(bitmap.Lock(new RectInt32(Point2Int32.Zero, bitmap.Size), lockOptions), true);
            }
        }

        internal static RefHandle<IBitmapLock<TPixel>> LockFast<TPixel>(this IBitmap<TPixel> bitmap, BitmapLockOptions lockOptions)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            if (bitmap is IBitmapLock<TPixel> bl)
            {
                return RefHandle.Create(bl, false);
            }
            else
            {
                return RefHandle.Create(bitmap.Lock(new RectInt32(Point2Int32.Zero, bitmap.Size), lockOptions), true);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static RefHandle<IBitmapLock> LockFast(this IBitmap bitmap, RectInt32 srcRect, BitmapLockOptions lockOptions)
        {
            // Only a rect equal to the full bounds may reuse an existing lock; any other rect
            // always takes a new owned lock.
            if (srcRect == bitmap.Bounds())
            {
                return LockFast(bitmap, lockOptions);
            }
            else
            {
                return RefHandle.Create(bitmap.Lock(srcRect, lockOptions), true);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static RefHandle<IBitmapLock<TPixel>> LockFast<TPixel>(this IBitmap<TPixel> bitmap, RectInt32 srcRect, BitmapLockOptions lockOptions)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            if (srcRect == bitmap.Bounds())
            {
                return LockFast(bitmap, lockOptions);
            }
            else
            {
                return RefHandle.Create(bitmap.Lock(srcRect, lockOptions), true);
            }
        }

        #region WriteRegion
        /// <summary>
        /// Writes the given <see cref="RegionPtr{TPixel}"/> to this bitmap.
        /// </summary>
        /// <typeparam name="TPixel">The pixel type for both source and destination.</typeparam>
        /// <param name="dst">Destination bitmap.</param>
        /// <param name="dstOffset">The offset within the destination to place the top-left corner of the source.</param>
        /// <param name="sourceRegion">The region of pixels to write to this destination.</param>
        public static void WriteRegion<TPixel>(this IBitmap<TPixel> dst, Point2Int32 dstOffset, RegionPtr<TPixel> sourceRegion)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using SharedBitmap<TPixel> sourceWrapper = new SharedBitmap<TPixel>(sourceRegion, 96, 96);
            // The wrapper shares the region's memory without copying, so it must stay alive only
            // for this write. The 96 DPI values are not used by the copy.
            dst.WriteSource(dstOffset, sourceWrapper);
        }

        /// <summary>
        /// Writes the given <see cref="RegionPtr{TPixel}"/> to this bitmap.
        /// </summary>
        /// <typeparam name="TPixel">The pixel type for both source and destination.</typeparam>
        /// <param name="dst">Destination bitmap.</param>
        /// <param name="sourceRegion">The region of pixels to write to this destination.</param>
        public static void WriteRegion<TPixel>(this IBitmap<TPixel> dst, RegionPtr<TPixel> sourceRegion)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            dst.WriteRegion(Point2Int32.Zero, sourceRegion);
        }
        #endregion

        #region WriteSource non-generic
        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource(this IBitmap dst, Point2Int32 dstOffset, IBitmapSource source, Point2Int32 sourceOffset)
        {
            using IBitmap dstCrop = dst.CreateWindow(dstOffset);
            using IBitmapSource sourceClipper = source.CreateClipper(sourceOffset);
            dstCrop.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource(this IBitmap dst, Point2Int32 dstOffset, IBitmapSource source, SizeInt32 sourceSize)
        {
            using IBitmap dstCrop = dst.CreateWindow(dstOffset);
            using IBitmapSource sourceClipper = source.CreateClipper(sourceSize);
            dstCrop.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource(this IBitmap dst, Point2Int32 dstOffset, IBitmapSource source, RectInt32 sourceRect)
        {
            using IBitmap dstCrop = dst.CreateWindow(dstOffset);
            using IBitmapSource sourceClipper = source.CreateClipper(sourceRect);
            dstCrop.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource(this IBitmap dst, Point2Int32 dstOffset, IBitmapSource source)
        {
            using IBitmap dstCrop = dst.CreateWindow(dstOffset);
            // The source is written whole, with no clipping, into the window starting at
            // dstOffset.
            dstCrop.WriteSource(source);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource(this IBitmap dst, IBitmapSource source, Point2Int32 sourceOffset)
        {
            using IBitmapSource sourceClipper = source.CreateClipper(sourceOffset);
            // Without a destination offset, the clipped source lands at the destination's top-left
            // corner.
            dst.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource(this IBitmap dst, IBitmapSource source, SizeInt32 sourceSize)
        {
            using IBitmapSource sourceClipper = source.CreateClipper(sourceSize);
            dst.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource(this IBitmap dst, IBitmapSource source, RectInt32 sourceRect)
        {
            using IBitmapSource sourceClipper = source.CreateClipper(sourceRect);
            dst.WriteSource(sourceClipper);
        }
        #endregion

        #region WriteSource generic
        /// <summary>
        /// Writes pixel data from the given source into this bitmap.
        /// </summary>
        /// <typeparam name="TPixel">The pixel format of both the destination and source.</typeparam>
        /// <param name="dst">The destination bitmap.</param>
        /// <param name="source">The source bitmap.</param>
        public static void WriteSource<TPixel>(this IBitmap<TPixel> dst, IBitmapSource<TPixel> source)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            dst.WriteSource((IBitmapSource)source);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource<TPixel>(this IBitmap<TPixel> dst, Point2Int32 dstOffset, IBitmapSource<TPixel> source, Point2Int32 sourceOffset)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using IBitmap<TPixel> dstCrop = dst.CreateWindow(dstOffset);
            using IBitmapSource<TPixel> sourceClipper = source.CreateClipper(sourceOffset);
            // Generic form of the offset copy: the destination is a window from dstOffset to the
            // bottom-right edge, and the source is clipped at sourceOffset.
            dstCrop.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource<TPixel>(this IBitmap<TPixel> dst, Point2Int32 dstOffset, IBitmapSource<TPixel> source, SizeInt32 sourceSize)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using IBitmap<TPixel> dstCrop = dst.CreateWindow(dstOffset);
            using IBitmapSource<TPixel> sourceClipper = source.CreateClipper(sourceSize);
            dstCrop.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource<TPixel>(this IBitmap<TPixel> dst, Point2Int32 dstOffset, IBitmapSource<TPixel> source, RectInt32 sourceRect)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using IBitmap<TPixel> dstCrop = dst.CreateWindow(dstOffset);
            using IBitmapSource<TPixel> sourceClipper = source.CreateClipper(sourceRect);
            dstCrop.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource<TPixel>(this IBitmap<TPixel> dst, Point2Int32 dstOffset, IBitmapSource<TPixel> source)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using IBitmap<TPixel> dstCrop = dst.CreateWindow(dstOffset);
            dstCrop.WriteSource(source);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource<TPixel>(this IBitmap<TPixel> dst, IBitmapSource<TPixel> source, Point2Int32 sourceOffset)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using IBitmapSource<TPixel> sourceClipper = source.CreateClipper(sourceOffset);
            dst.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource<TPixel>(this IBitmap<TPixel> dst, IBitmapSource<TPixel> source, SizeInt32 sourceSize)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using IBitmapSource<TPixel> sourceClipper = source.CreateClipper(sourceSize);
            dst.WriteSource(sourceClipper);
        }

        /// <summary>
        /// Writes pixel data from the given source into the given region of this bitmap.
        /// </summary>
        public static void WriteSource<TPixel>(this IBitmap<TPixel> dst, IBitmapSource<TPixel> source, RectInt32 sourceRect)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using IBitmapSource<TPixel> sourceClipper = source.CreateClipper(sourceRect);
            dst.WriteSource(sourceClipper);
        }
        #endregion

    }
}
