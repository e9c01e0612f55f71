/*
 * Creates pooled bitmaps, either for a pixel type known at compile time or for a PixelFormat
 * chosen at run time. The run-time path uses a table built once in the constructor.
 * PixelFormats.InvokeAll runs GetAllocateFunctor for each pixel type, with this allocator as
 * context, and each call yields a format paired with its factory. Both paths rent from the one
 * pool the allocator was given.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class PooledBitmapAllocator
    : Disposable
    , IBitmapAllocator
{
    private readonly BitmapBufferPool bufferPool;
    private readonly IReadOnlyDictionary<PixelFormat, Func<SizeInt32, BitmapAllocationOptions, ILockedBitmap>> pixelFormatToFactoryMap;

    internal PooledBitmapAllocator()
        : this(BitmapBufferPool.Shared)
    {
    }

    /// <summary>
    /// Gives this allocator a new pool of its own, built from the two log2 bounds, instead of the
    /// shared pool.
    /// </summary>
    internal PooledBitmapAllocator(int minBufferSizeLog2, int maxBufferSizeLog2)
        : this(new BitmapBufferPool(minBufferSizeLog2, maxBufferSizeLog2))
    {
    }

    internal PooledBitmapAllocator(BitmapBufferPool bufferPool)
    {
        this.bufferPool = bufferPool;

        this.pixelFormatToFactoryMap = new Dictionary<PixelFormat, Func<SizeInt32, BitmapAllocationOptions, ILockedBitmap>>(
            PixelFormats.InvokeAll<PooledBitmapAllocator, KeyValuePair<PixelFormat, Func<SizeInt32, BitmapAllocationOptions, ILockedBitmap>>>(
                new GetAllocateFunctor(),
                this));
    }

    public ILockedBitmap Allocate(SizeInt32 size, in PixelFormat pixelFormat, BitmapAllocationOptions options)
    {
        // A format missing from the table throws UnsupportedPixelFormatException instead of
        // returning null.
        if (!this.pixelFormatToFactoryMap.TryGetValue(pixelFormat, out var factory))
        {
            throw new UnsupportedPixelFormatException(in pixelFormat);
        }

        return factory(size, options);
    }

    public ILockedBitmap<TPixel> Allocate<TPixel>(SizeInt32 size, BitmapAllocationOptions options = default)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The generic path skips the table and builds the bitmap directly over this allocator's
        // pool.
        return new PooledBitmap<TPixel>(size, this.bufferPool, options);
    }

    ILockedBitmap IBitmapAllocator.Allocate(SizeInt32 size, in PixelFormat pixelFormat, BitmapAllocationOptions options)
    {
        return this.Allocate(size, in pixelFormat, options);
    }

    private sealed partial class GetAllocateFunctor
        : IPixelFormatFunc<PooledBitmapAllocator, KeyValuePair<PixelFormat, Func<SizeInt32, BitmapAllocationOptions, ILockedBitmap>>>
    {
        /// <summary>
        /// Forwards to the class's own generic Invoke, which builds the format and factory pair for
        /// TPixel.
        /// </summary>
        KeyValuePair<PixelFormat, Func<SizeInt32, BitmapAllocationOptions, ILockedBitmap>>
            IPixelFormatFunc<PooledBitmapAllocator, KeyValuePair<PixelFormat, Func<SizeInt32, BitmapAllocationOptions, ILockedBitmap>>>.Invoke<TPixel>(
                in PooledBitmapAllocator context)
        {
            return this.Invoke<TPixel>(in context);
        }
    }
}
