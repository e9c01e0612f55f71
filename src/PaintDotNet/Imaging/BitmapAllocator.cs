/*
 * Gives the program one shared pooled allocator and static shortcuts to it. It also has Copy
 * helpers that allocate a bitmap sized to a source, or to a validated sub-rectangle of it, and
 * fill that bitmap with the source's pixels. Each Allocate overload forwards straight to the
 * single PooledBitmapAllocator instance, and every Copy goes through Allocate and then CopyPixels.
 */
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal static partial class BitmapAllocator
    {
        /// <summary>
        /// Created once with the class and never reassigned, so every static call here shares the
        /// same allocator.
        /// </summary>
        private static readonly IBitmapAllocator instance = new PooledBitmapAllocator();

        public static IBitmapAllocator Instance => instance;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILockedBitmap Allocate(SizeInt32 size, in PixelFormat pixelFormat, BitmapAllocationOptions options = BitmapAllocationOptions.None) =>
            instance.Allocate(size, in pixelFormat, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILockedBitmap Allocate(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options = BitmapAllocationOptions.None) =>
            instance.Allocate(width, height, in pixelFormat, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILockedBitmap<TPixel> Allocate<TPixel>(SizeInt32 size, BitmapAllocationOptions options = BitmapAllocationOptions.None) where TPixel : unmanaged, INaturalPixelInfo =>
            instance.Allocate<TPixel>(size, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILockedBitmap<TPixel> Allocate<TPixel>(int width, int height, BitmapAllocationOptions options = BitmapAllocationOptions.None) where TPixel : unmanaged, INaturalPixelInfo =>
            instance.Allocate<TPixel>(width, height, options);

        /// <summary>
        /// Defaults to BitmapAllocationOptions.Clear, so the new bitmap is zeroed before the
        /// source's pixels are copied in.
        /// </summary>
        public static ILockedBitmap Copy(IBitmapSource source) => Copy(source, BitmapAllocationOptions.Clear);

        public static ILockedBitmap Copy(IBitmapSource source, BitmapAllocationOptions options)
        {
            var bitmap = Allocate(source.Size, source.PixelFormat, options);
            source.CopyPixels(bitmap);
            return bitmap;
        }

        public static ILockedBitmap Copy(IBitmapSource source, RectInt32 bounds)
        {
            var sourceSize = source.Size;
            // Checks bounds against the source size before any memory is allocated. The new bitmap
            // is only bounds.Size and CopyPixels starts reading at bounds.Location, so a 10x10
            // rectangle at (5,5) yields a 10x10 bitmap holding source pixels (5,5) through
            // (14,14).
            BitmapUtil.ValidateCopyPixels(sourceSize, bounds);
            var bitmap = Allocate(bounds.Size, source.PixelFormat, BitmapAllocationOptions.Clear);
            source.CopyPixels(bitmap, bounds.Location);
            return bitmap;
        }

        public static ILockedBitmap<TPixel> Copy<TPixel>(IBitmapSource<TPixel> source) where TPixel : unmanaged, INaturalPixelInfo
        {
            var bitmap = Allocate<TPixel>(source.Size, BitmapAllocationOptions.Clear);
            // The typed path copies through a region pointer over the locked bitmap rather than
            // passing the bitmap itself.
            source.CopyPixels(bitmap.AsRegionPtr());
            return bitmap;
        }

        public static ILockedBitmap<TPixel> Copy<TPixel>(IBitmapSource<TPixel> source, RectInt32 bounds) where TPixel : unmanaged, INaturalPixelInfo
        {
            var sourceSize = source.Size;
            BitmapUtil.ValidateCopyPixels(sourceSize, bounds);
            var bitmap = Allocate<TPixel>(bounds.Size, BitmapAllocationOptions.Clear);
            source.CopyPixels(bitmap.AsRegionPtr(), bounds.Location);
            return bitmap;
        }
    }
}
