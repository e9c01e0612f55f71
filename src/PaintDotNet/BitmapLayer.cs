using System;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// A layer whose pixels are a Surface of the document's size.
/// </summary>
internal sealed class BitmapLayer
    : Layer
{
    private Surface? surface;
    private readonly bool ownsSurface;

    public BitmapLayer(SizeInt32 size)
        : this(new Surface(size), true)
    {
    }

    public BitmapLayer(int width, int height)
        : this(new SizeInt32(width, height))
    {
    }

    /// <summary>
    /// With takeOwnership, the layer disposes the surface when it is disposed.
    /// </summary>
    public BitmapLayer(Surface surface, bool takeOwnership)
        : base(new SizeInt32(surface.Width, surface.Height))
    {
        this.surface = surface;
        this.ownsSurface = takeOwnership;
    }

    public Surface Surface => this.surface ?? throw new ObjectDisposedException(nameof(BitmapLayer));

    /// <summary>
    /// The pixels, as a bitmap that shares the layer's memory.
    /// </summary>
    public IBitmap<ColorBgra32> GetBitmap() => this.Surface.CreateSharedBitmap();

    /// <summary>
    /// The pixels, as a source that reads the layer's memory.
    /// </summary>
    public override IBitmapSource<ColorBgra32> CreateSource() => this.Surface.CreateSharedBitmap();

    /// <summary>
    /// Turns the pixels by 180 degrees in place: the pixel at (x, y) goes to
    /// (width - 1 - x, height - 1 - y).
    /// </summary>
    public unsafe void Rotate180()
    {
        Surface s = this.Surface;
        int width = s.Width;
        int height = s.Height;

        for (int y = 0; y < (height + 1) / 2; ++y)
        {
            int y2 = height - 1 - y;
            ColorBgra* top = s.GetRowPointerUnchecked(y);
            ColorBgra* bottom = s.GetRowPointerUnchecked(y2);
            // The middle row of an odd height is swapped with itself, left half against right.
            int count = (y == y2) ? width / 2 : width;

            for (int x = 0; x < count; ++x)
            {
                ColorBgra* a = top + x;
                ColorBgra* b = bottom + (width - 1 - x);
                ColorBgra t = *a;
                *a = *b;
                *b = t;
            }
        }
    }

    public override Layer Clone()
    {
        BitmapLayer clone = new(this.Surface.Clone(), true);
        clone.LoadProperties(this);
        return clone;
    }

    /// <summary>
    /// Hands the surface to the caller and disposes the layer without freeing it.
    /// </summary>
    public Surface DetachSurfaceAndDispose()
    {
        Surface result = this.Surface;
        this.surface = null;
        Dispose();
        return result;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.ownsSurface)
        {
            this.surface?.Dispose();
        }

        this.surface = null;
        base.Dispose(disposing);
    }
}
