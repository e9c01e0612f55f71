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
    /// <paramref name="dst"/>, as many as it has room for. Renderers of the older generation
    /// render only into surfaces; for them the region's memory is wrapped in a surface that
    /// does not own it and handed to the surface form. Each renderer implements at least one of
    /// the two forms.
    /// </summary>
    unsafe void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
    {
        using (SharedSurface<TPixel> dstSurface = new SharedSurface<TPixel>(dst.Ptr, dst.Width, dst.Height, dst.Stride))
        {
            __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(dstSurface, renderOffset);
        }
    }

    /// <summary>
    /// Renders into a surface; callers go through the Render extension method. By default the
    /// surface's memory is wrapped in a region and handed to <see cref="Render"/>.
    /// </summary>
    unsafe void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<TPixel> dst, Point2Int32 renderOffset)
    {
        Render(new RegionPtr<TPixel>(dst.Scan0, dst.Width, dst.Height, dst.Stride), renderOffset);
    }
}
