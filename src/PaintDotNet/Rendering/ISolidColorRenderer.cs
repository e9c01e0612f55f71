/*
 * Renderer that exposes a single pixel value as its Color.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal interface ISolidColorRenderer<TPixel>
        : IRenderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        TPixel Color { get; }
    }
}
