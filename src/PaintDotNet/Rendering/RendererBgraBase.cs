using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering;

/// <summary>
/// Base of the renderers of <see cref="ColorBgra"/> pixels that write into a surface: the region
/// handed to <see cref="Renderer{TPixel}.Render"/>, already trimmed to the image, is passed to
/// <see cref="OnRender(ISurface{ColorBgra}, Point2Int32)"/> as a surface over the same memory.
/// Renderers that hold resources free them in <see cref="Dispose(bool)"/>.
/// </summary>
public abstract class RendererBgraBase
    : Renderer<ColorBgra>,
      IDisposable
{
    private readonly bool isThreadSafe;
    private bool isDisposed;

    protected RendererBgraBase(int width, int height)
        : this(width, height, false)
    {
    }

    /// <param name="isThreadSafe">Whether several threads may render parts of the image at once
    /// (a renderer that only reads its source and writes its destination).</param>
    protected RendererBgraBase(int width, int height, bool isThreadSafe)
        : base(width, height)
    {
        this.isThreadSafe = isThreadSafe;
    }

    /// <summary>
    /// Whether several threads may render parts of the image at once.
    /// </summary>
    public bool IsThreadSafe => this.isThreadSafe;

    public bool IsDisposed => this.isDisposed;

    protected sealed override unsafe void OnRender(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
    {
        ObjectDisposedException.ThrowIf(this.isDisposed, this);
        using RegionSurface dstSurface = new(dst);
        OnRender(dstSurface, renderOffset);
    }

    /// <summary>
    /// Renders the image from <paramref name="renderOffset"/> onward into
    /// <paramref name="dstCropped"/>, which lies within the image.
    /// </summary>
    protected abstract void OnRender(ISurface<ColorBgra> dstCropped, Point2Int32 renderOffset);

    public void Dispose()
    {
        if (!this.isDisposed)
        {
            this.isDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    /// <summary>
    /// The caller's region seen as a surface: it owns nothing, and disposing it only stops its use.
    /// </summary>
    private sealed unsafe class RegionSurface
        : ISurface<ColorBgra>
    {
        private readonly RegionPtr<ColorBgra> region;
        private bool isDisposed;

        public RegionSurface(RegionPtr<ColorBgra> region)
        {
            this.region = region;
        }

        public ColorBgra* Scan0 => this.region.Ptr;

        public int Stride => this.region.Stride;

        public int Width => this.region.Width;

        public int Height => this.region.Height;

        public bool IsDisposed => this.isDisposed;

        public void Render(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
        {
            ObjectDisposedException.ThrowIf(this.isDisposed, this);
            int width = Math.Min(dst.Width, this.region.Width - renderOffset.X);
            int height = Math.Min(dst.Height, this.region.Height - renderOffset.Y);
            if (width > 0 && height > 0)
            {
                this.region.Slice(new RectInt32(renderOffset.X, renderOffset.Y, width, height))
                    .CopyTo(dst.Slice(new RectInt32(0, 0, width, height)));
            }
        }

        public void Dispose()
        {
            this.isDisposed = true;
        }
    }
}
