using PaintDotNet.Imaging;

namespace PaintDotNet.Canvas;

// Members as forwarded by IDocumentLayerOverlayProxy<TPixel> in Proxies/ProxiesSegment.cs: the
// overlay and its pixels, typed by pixel format.
internal interface IDocumentLayerOverlay<TPixel>
    : IDocumentLayerOverlay,
      IIccBitmapSource<TPixel>,
      IBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
}
