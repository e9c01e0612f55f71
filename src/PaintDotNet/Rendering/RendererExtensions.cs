using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// The size of a renderer's image, and rendering into a surface.
/// </summary>
public static class RendererExtensions
{
    public static SizeInt32 Size<TPixel>(this IRenderer<TPixel> renderer)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        ArgumentNullException.ThrowIfNull(renderer);
        return new SizeInt32(renderer.Width, renderer.Height);
    }

    public static RectInt32 Bounds<TPixel>(this IRenderer<TPixel> renderer)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        ArgumentNullException.ThrowIfNull(renderer);
        return new RectInt32(0, 0, renderer.Width, renderer.Height);
    }

    /// <summary>
    /// Renders the image from its top-left corner into the surface, as much as fits.
    /// </summary>
    public static void Render<TPixel>(this IRenderer<TPixel> renderer, ISurface<TPixel> dst)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Render(renderer, dst, Point2Int32.Zero);
    }

    /// <summary>
    /// Renders the image from <paramref name="renderOffset"/> onward into the surface, as much as
    /// fits.
    /// </summary>
    public static void Render<TPixel>(this IRenderer<TPixel> renderer, ISurface<TPixel> dst, in Point2Int32 renderOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        ArgumentNullException.ThrowIfNull(renderer);
        ArgumentNullException.ThrowIfNull(dst);
        renderer.__InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(dst, renderOffset);
    }
}
