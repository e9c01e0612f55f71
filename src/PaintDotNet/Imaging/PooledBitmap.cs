/*
 * Wraps a block of memory rented from a BitmapBufferPool as a typed bitmap of TPixel, and hands
 * that block to the buffer whenever a Direct2D device context over the pixels is requested. All
 * public constructors funnel through one chain. It first computes the allocation size from width
 * and height, then rents the buffer, zero-filled when the options ask for it. Next it derives the
 * row stride from the buffer actually received, and finally passes the buffer pointer to
 * BitmapBase. The rented buffer is held for the bitmap's lifetime and released through Dispose.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class PooledBitmap<TPixel>
    : BitmapBase<TPixel>
    , IBitmapDeviceContextSource
    , IBitmapDeviceContextSourceRaw
    where TPixel : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// The rented block whose pointer backs every pixel the base class exposes; Dispose frees it
    /// before the base class is disposed.
    /// </summary>
    private BitmapBuffer buffer;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PooledBitmap(SizeInt32 size, BitmapAllocationOptions options = BitmapAllocationOptions.ZeroFill)
        : this(size.Width, size.Height, options)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PooledBitmap(int width, int height, BitmapAllocationOptions options = BitmapAllocationOptions.ZeroFill)
        : this(width, height, BitmapBufferPool.Shared, options)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe PooledBitmap(SizeInt32 size, BitmapBufferPool pool, BitmapAllocationOptions options)
        : this(size.Width, size.Height, pool, options)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe PooledBitmap(int width, int height, BitmapBufferPool pool, BitmapAllocationOptions options)
        : this(width, height, pool.Rent(GetBufferSize(width, height), options.IsZeroFill()), options)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe PooledBitmap(int width, int height, BitmapBuffer buffer, BitmapAllocationOptions options)
        : this(width, height, buffer, GetStride(width, height, buffer.Size, options))
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe PooledBitmap(int width, int height, BitmapBuffer buffer, int stride)
        : base((TPixel*)buffer.Ptr, width, height, stride)
    {
        this.buffer = buffer;

        // With the finalizer suppressed, this object releases its rented buffer only through an
        // explicit Dispose call.
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        // When we are being finalized, we assume the owning BitmapBufferPool is also being finalized. Hopefully
        // the GC collects all the BitmapBuffers in the correct order. Otherwise we can end up finalizing
        // BitmapBuffers (causing the owning BitmapBufferPool to be disposed) and then having a client attempt to
        // Dispose the PooledBitmap which no longer has a valid pool reference.
        DisposableUtil.Free(ref this.buffer, disposing);
        // The buffer is freed first, then the base class runs its own disposal.
        base.Dispose(disposing);
    }

    public void InvalidateDeviceContext()
    {
        this.buffer.InvalidateDeviceContext();
    }

    public unsafe IDeviceContext? TryGetDeviceContextRef(IDirect2DFactory factory, in PixelFormat pixelFormat)
    {
        void* buffer = this.Buffer;
        // The size comes from the rented buffer, not from stride times height, so the device
        // context is told about the whole allocation.
        nuint bufferSize = this.buffer.Size;

        return this.buffer.TryGetDeviceContextRef(factory, in pixelFormat, buffer, this.Size, this.BufferStride, bufferSize);
    }

    public unsafe IDeviceContext? TryGetDeviceContextRef(
        IDirect2DFactory factory,
        in PixelFormat pixelFormat,
        void* buffer,
        SizeInt32 pixelSize,
        int bufferStride,
        nuint bufferSize)
    {
        // When the caller passes this bitmap's own pixel pointer, whatever size the caller
        // computed is replaced by the full rented size; any other pointer keeps the size it came
        // with.
        if (buffer == this.Buffer)
        {
            bufferSize = this.buffer.Size;
        }

        return this.buffer.TryGetDeviceContextRef(factory, in pixelFormat, buffer, pixelSize, bufferStride, bufferSize);
    }

    private static nuint GetBufferSize(int width, int height)
    {
        return BitmapUtil.GetAlignedAllocBufferSizeChecked<TPixel>(width, height);
    }

    private static unsafe int GetStride(int width, int height, nuint bufferSize, BitmapAllocationOptions options)
    {
        // With Fast, rows are packed with no padding, so width 100 of a 4-byte pixel gives a
        // stride of 400, and checked throws OverflowException if width times pixel size exceeds
        // int. Otherwise BitmapUtil picks the stride, given the rented buffer size.
        if (options.HasFlag(BitmapAllocationOptions.Fast))
        {
            return checked(width * sizeof(TPixel));
        }
        else
        {
            return BitmapUtil.GetOptimalStrideChecked<TPixel>(width, height, bufferSize);
        }
    }

    /// <summary>
    /// The explicit interface members only forward to the public overloads of the same name.
    /// </summary>
    IDeviceContext? IBitmapDeviceContextSource.TryGetDeviceContextRef(IDirect2DFactory factory, in PixelFormat pixelFormat)
    {
        return this.TryGetDeviceContextRef(factory, in pixelFormat);
    }

    unsafe IDeviceContext? IBitmapDeviceContextSourceRaw.TryGetDeviceContextRef(
        IDirect2DFactory factory,
        in PixelFormat pixelFormat,
        void* buffer,
        SizeInt32 pixelSize,
        int bufferStride,
        nuint bufferSize)
    {
        return this.TryGetDeviceContextRef(factory, in pixelFormat, buffer, pixelSize, bufferStride, bufferSize);
    }
}
