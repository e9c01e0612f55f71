using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// Base of the renderers of a fixed-size image: <see cref="Render"/> checks the request and trims
/// the destination to the part of the image that lies past the offset, then hands it to
/// <see cref="OnRender"/>.
/// </summary>
public abstract class Renderer<TPixel>
    : IRenderer<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private readonly int width;
    private readonly int height;

    protected Renderer(int width, int height)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(width);
        ArgumentOutOfRangeException.ThrowIfNegative(height);

        this.width = width;
        this.height = height;
    }

    protected Renderer(SizeInt32 size)
        : this(size.Width, size.Height)
    {
    }

    public int Width => this.width;

    public int Height => this.height;

    public SizeInt32 Size => new SizeInt32(this.width, this.height);

    /// <summary>
    /// Renders the image from <paramref name="renderOffset"/> onward into <paramref name="dst"/>;
    /// the part of <paramref name="dst"/> that lies beyond the image's right or bottom edge is not
    /// written.
    /// </summary>
    public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
    {
        if (renderOffset.X < 0 || renderOffset.Y < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(renderOffset), $"{renderOffset.X},{renderOffset.Y} must not be negative");
        }

        int renderWidth = Math.Min(dst.Width, this.width - renderOffset.X);
        int renderHeight = Math.Min(dst.Height, this.height - renderOffset.Y);

        if (renderWidth <= 0 || renderHeight <= 0)
        {
            return;
        }

        RegionPtr<TPixel> target = renderWidth == dst.Width && renderHeight == dst.Height
            ? dst
            : dst.Slice(new RectInt32(0, 0, renderWidth, renderHeight));

        OnRender(target, renderOffset);
    }

    protected abstract void OnRender(RegionPtr<TPixel> dst, Point2Int32 renderOffset);
}
