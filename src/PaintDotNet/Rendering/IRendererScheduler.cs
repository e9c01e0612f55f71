/*
 * Scheduler contract over a typed pixel renderer, exposing only the renderer it works from.
 */
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    internal interface IRendererScheduler<TPixel>
        where TPixel: unmanaged, INaturalPixelInfo
    {
        IRenderer<TPixel> Source { get; }
    }
}
