/*
 * Hands out pixel bitmaps in three formats whose memory comes from recycling surface allocators.
 * Each concrete allocator exists once, behind a static proxy. Its Allocate borrows a surface,
 * wraps that surface's pixel memory in a SharedBitmap, and attaches the surface to the bitmap for
 * cleanup. Bgra32 and Pbgra32 share the same BGRA surface allocator, while Alpha8 has its own.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract class RecyclingBitmapAllocator<TPixel>
        : RefTrackedObject,
          IBitmapAllocator<TPixel>
        where TPixel : struct, INaturalPixelInfo
    {
        public abstract IBitmap<TPixel> Allocate(SizeInt32 size, MemoryManagement.AllocationOptions options);
    }

    internal sealed class RecyclingBitmapBgra32Allocator
        : RecyclingBitmapAllocator<ColorBgra32>
    {
        /// <summary>
        /// The sole instance is built through the private constructor and is exposed only inside a
        /// proxy with all proxy features enabled, so callers never hold the raw allocator.
        /// </summary>
        private static readonly IBitmapAllocator<ColorBgra32> instance =
            new BitmapAllocatorProxy<ColorBgra32>(
                new RecyclingBitmapBgra32Allocator(),
                ObjectRefProxyOptions.AllFeatures);

        public static IBitmapAllocator<ColorBgra32> Instance
        {
            get
            {
                return instance;
            }
        }

        private RecyclingBitmapBgra32Allocator()
        {
        }

        public override IBitmap<ColorBgra32> Allocate(SizeInt32 size, MemoryManagement.AllocationOptions options)
        {
            // The surface owns the pixels, and the bitmap below is only a view over its Scan0 and
            // Stride, with a fixed 96 DPI on both axes.
            var surface = RecyclingSurfaceBgraAllocator.Instance.Allocate(size, options);
            var bitmap = new SharedBitmap<ColorBgra32>(surface, size, surface.Scan0, surface.Stride, 96.0, 96.0);
            // Registering the surface as a cleanup object ties the surface's release to the
            // bitmap's cleanup, so the memory the bitmap points into stays owned while the bitmap
            // uses it.
            bitmap.AddCleanupObject(surface);
            return bitmap;
        }
    }

    internal sealed class RecyclingBitmapPbgra32Allocator
        : RecyclingBitmapAllocator<ColorPbgra32>
    {
        private static readonly IBitmapAllocator<ColorPbgra32> instance =
            new BitmapAllocatorProxy<ColorPbgra32>(
                new RecyclingBitmapPbgra32Allocator(),
                ObjectRefProxyOptions.AllFeatures);

        public static IBitmapAllocator<ColorPbgra32> Instance
        {
            get
            {
                return instance;
            }
        }

        private RecyclingBitmapPbgra32Allocator()
        {
        }

        public override IBitmap<ColorPbgra32> Allocate(SizeInt32 size, MemoryManagement.AllocationOptions options)
        {
            // Premultiplied pixels use the same BGRA surface pool as Bgra32, and only the pixel
            // type the bitmap reports differs.
            var surface = RecyclingSurfaceBgraAllocator.Instance.Allocate(size, options);
            var bitmap = new SharedBitmap<ColorPbgra32>(surface, size, surface.Scan0, surface.Stride, 96.0, 96.0);
            bitmap.AddCleanupObject(surface);
            return bitmap;
        }
    }

    internal sealed class RecyclingBitmapAlpha8Allocator
        : RecyclingBitmapAllocator<ColorAlpha8>
    {
        private static readonly IBitmapAllocator<ColorAlpha8> instance =
            new BitmapAllocatorProxy<ColorAlpha8>(
                new RecyclingBitmapAlpha8Allocator(),
                ObjectRefProxyOptions.AllFeatures);

        public static IBitmapAllocator<ColorAlpha8> Instance
        {
            get
            {
                return instance;
            }
        }

        private RecyclingBitmapAlpha8Allocator()
        {
        }

        public override IBitmap<ColorAlpha8> Allocate(SizeInt32 size, MemoryManagement.AllocationOptions options)
        {
            // Alpha8 bitmaps draw from a separate surface allocator but are wrapped and tied to
            // their surface the same way.
            var surface = RecyclingSurfaceAlpha8Allocator.Instance.Allocate(size, options);
            var bitmap = new SharedBitmap<ColorAlpha8>(surface, size, surface.Scan0, surface.Stride, 96.0, 96.0);
            bitmap.AddCleanupObject(surface);
            return bitmap;
        }
    }
}
