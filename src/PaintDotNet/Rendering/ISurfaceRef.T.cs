using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering;

// Members as forwarded by ISurfaceRefProxy.cs: all of them stand on ISurface<TPixel>.
public interface ISurfaceRef<TPixel>
    : ISurface<TPixel>,
      IObjectRef
    where TPixel : unmanaged, INaturalPixelInfo
{
}
