using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Runtime;

namespace PaintDotNet.Rendering;

/// <summary>
/// A wrapper implementation around <see cref="ISurfaceRef{TPixel}"/>.
/// </summary>
public interface ISurfaceRef<TPixel>
    : IObjectRef
    where TPixel : unmanaged, INaturalPixelInfo
{
    unsafe TPixel* Scan0 { get; }

    int Stride { get; }

    int Height { get; }

    int Width { get; }

    void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset);

    void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<TPixel> dst, Point2Int32 renderOffset);
}
