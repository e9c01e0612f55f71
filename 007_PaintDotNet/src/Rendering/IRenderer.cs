using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering;

/// <summary>
/// Produces pixels of a fixed-size image into a caller's region, starting at an offset within
/// the image.
/// </summary>
public interface IRenderer<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    int Width { get; }

    int Height { get; }

    /// <summary>
    /// Writes the pixels of the image from <paramref name="renderOffset"/> onward into
    /// <paramref name="dst"/>, as many as it has room for.
    /// </summary>
    void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset);

    /// <summary>
    /// Renders into a surface; callers go through the Render extension method. By default the
    /// surface's memory is wrapped in a region and handed to <see cref="Render"/>.
    /// </summary>
    unsafe void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<TPixel> dst, Point2Int32 renderOffset)
    {
        Render(new RegionPtr<TPixel>(dst.Scan0, dst.Width, dst.Height, dst.Stride), renderOffset);
    }
}
