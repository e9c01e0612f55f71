using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Runtime;

namespace PaintDotNet.Rendering;

// Members as forwarded by ISurfaceRefProxy.cs.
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
