/*
 * Wraps a pointer, size and stride for pixel memory that it never frees, and copies rows from that
 * memory into a caller's region on request. The constructor checks the geometry first. If the
 * owner counts references, the constructor takes its own reference so the memory stays valid until
 * Dispose releases it; any other owner object is simply held so it stays reachable. Scan0 and
 * Render throw once the object is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// A surface over pixel memory that another object owns. It frees nothing; when given an owner
/// that counts references it holds one until it is disposed, else it keeps the owner reachable.
/// </summary>
internal sealed unsafe class SharedSurface<TPixel>
    : RefTrackedObject,
      ISurfaceRef<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private readonly TPixel* scan0;
    private readonly int width;
    private readonly int height;
    private readonly int stride;
    private object? keepAlive;

    public SharedSurface(TPixel* scan0, int width, int height, int stride)
        : this(null, scan0, new SizeInt32(width, height), stride)
    {
    }

    public SharedSurface(object? keepAlive, TPixel* scan0, SizeInt32 size, int stride)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(size.Width);
        ArgumentOutOfRangeException.ThrowIfNegative(size.Height);

        // The row size is computed in long so that a huge width cannot overflow int and slip past
        // the check; with 4-byte pixels a width of 1000 needs a stride of at least 4000.
        if (stride < (long)size.Width * sizeof(TPixel))
        {
            throw new ArgumentOutOfRangeException(nameof(stride), $"{stride} is less than a row of {size.Width} pixels");
        }

        if (keepAlive is IObjectRef objectRef)
        {
            // A new reference must be obtained before any field is set; if the owner cannot hand
            // one out, construction fails with ObjectDisposedException and nothing is held.
            if (objectRef.TryCreateRef(typeof(IObjectRef), out IObjectRef? ownerRef) != true)
            {
                throw new ObjectDisposedException(keepAlive.GetType().Name);
            }

            keepAlive = ownerRef;
        }

        this.keepAlive = keepAlive;
        this.scan0 = scan0;
        this.width = size.Width;
        this.height = size.Height;
        this.stride = stride;
    }

    public TPixel* Scan0
    {
        get
        {
            VerifyNotDisposed();
            return this.scan0;
        }
    }

    public int Width => this.width;

    public int Height => this.height;

    public int Stride => this.stride;

    public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
    {
        VerifyNotDisposed();

        // Clips against the surface's right and bottom edges: width 100, offset X 90 and a
        // 20-pixel-wide dst give copyWidth 10, and dst pixels beyond the copied block are left
        // untouched.
        int copyWidth = Math.Min(dst.Width, this.width - renderOffset.X);
        int copyHeight = Math.Min(dst.Height, this.height - renderOffset.Y);

        if (copyWidth <= 0 || copyHeight <= 0)
        {
            return;
        }

        for (int y = 0; y < copyHeight; ++y)
        {
            // The row offset is computed in nint so that row times stride cannot overflow int on
            // tall surfaces; X is added after the cast back to TPixel*, so it counts pixels, not
            // bytes.
            TPixel* src = (TPixel*)((byte*)this.scan0 + ((nint)(renderOffset.Y + y) * this.stride)) + renderOffset.X;
            TPixel* dstRow = (TPixel*)((byte*)dst.Ptr + ((nint)y * dst.Stride));
            new ReadOnlySpan<TPixel>(src, copyWidth).CopyTo(new Span<TPixel>(dstRow, copyWidth));
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Releases the reference taken in the constructor, or any other IDisposable owner, only on
        // explicit disposal; on the finalizer path the field is just dropped.
        if (disposing && this.keepAlive is IDisposable ownerRef)
        {
            ownerRef.Dispose();
        }

        this.keepAlive = null;
        base.Dispose(disposing);
    }
}
