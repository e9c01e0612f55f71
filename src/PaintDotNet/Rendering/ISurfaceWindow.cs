/*
 * Surface that is also a renderer and exposes an integer offset.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal interface ISurfaceWindow<TPixel>
        : ISurface<TPixel>,
        IRenderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Point2Int32 Offset { get; }
    }
}
