/*
 * Renders a Width by Height area of content, and optionally a mask, into destination regions from
 * a given offset. The mask destination is nullable.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal interface IMaskedRenderer<TContent, TMask>
        where TContent : unmanaged, INaturalPixelInfo
        where TMask : unmanaged, INaturalPixelInfo
    {
        int Width { get; }
        int Height { get; }
        bool HasContentMask { get; }
        void Render(RegionPtr<TContent> dstContent, RegionPtr<TMask>? dstMask, Point2Int32 renderOffset);
    }
}
