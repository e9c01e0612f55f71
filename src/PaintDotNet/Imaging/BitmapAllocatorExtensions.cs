/*
 * Extension methods for IBitmapAllocator. Two Allocate overloads take a separate width and height
 * and forward to the size-based allocation on the interface. TryAllocate wraps the generic
 * allocation so that a failure is reported through a bool return and an out exception instead of
 * being thrown.
 */
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// These overloads only pack width and height into a SizeInt32 and forward to the interface.
    /// </summary>
    internal static partial class BitmapAllocatorExtensions
    {
        /// <summary>
        /// AggressiveInlining asks the JIT to inline this forwarder, so the extra call layer costs
        /// little or nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILockedBitmap Allocate(this IBitmapAllocator allocator, int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options = BitmapAllocationOptions.None) =>
            allocator.Allocate(new SizeInt32(width, height), in pixelFormat, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILockedBitmap<TPixel> Allocate<TPixel>(this IBitmapAllocator allocator, int width, int height, BitmapAllocationOptions options = BitmapAllocationOptions.None) where TPixel : unmanaged, INaturalPixelInfo =>
            allocator.Allocate<TPixel>(new SizeInt32(width, height), options);

        /// <summary>
        /// A non-throwing allocation. On success bitmap is set and exception is null; on failure
        /// the reverse.
        /// </summary>
        internal static bool TryAllocate<TPixel>(
            this IBitmapAllocator allocator,
            SizeInt32 size,
            [NotNullWhen(true)] out ILockedBitmap<TPixel>? bitmap,
            [NotNullWhen(false)] out Exception? exception,
            BitmapAllocationOptions options = BitmapAllocationOptions.None)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The exception filter lets exceptions that ExceptionUtil.IsCriticalException flags
            // propagate to the caller uncaught; any other exception is captured and returned.
            try
            {
                // If Allocate throws, neither out parameter has been assigned yet, so the catch
                // block must assign both.
                bitmap = allocator.Allocate<TPixel>(size, options);
                exception = null;
                return true;
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
            {
                bitmap = null;
                exception = ex;
                return false;
            }
        }
    }
}
