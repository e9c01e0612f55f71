using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;

namespace PaintDotNet.Imaging;

/// <summary>
/// Caches solid-color bitmaps keyed by size and color, with one cache per pixel type, so equal
/// requests can share an instance instead of each acquiring its own buffer.
/// </summary>
internal static class SolidColorBitmapCache
{
    private sealed class Impl<TPixel>
        : LooseObjectRefCache<
            (SizeInt32 Size, TPixel Color),
            ISolidColorBitmap<TPixel>>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// The name includes the pixel type to tell apart the per-type caches.
        /// </summary>
        private Impl()
            : base(
                $"SolidColorBitmapCache<{typeof(TPixel).Name}>",
                SoftReferenceAllocator.Instance)
        {
        }

        /// <summary>
        /// Called for a key that has no cached value.
        /// </summary>
        protected override ISolidColorBitmap<TPixel> CreateValue((SizeInt32 Size, TPixel Color) key)
        {
            return new SolidColorBitmap<TPixel>(key.Size, key.Color);
        }

        public static readonly Impl<TPixel> Instance = new();
    }

    public static RefHandle<ISolidColorBitmap<TPixel>> Get<TPixel>(
        SizeInt32 size,
        TPixel color)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The key is the (size, color) tuple, so both must match to share.
        return new(Impl<TPixel>.Instance.Get((size, color)));
    }
}
