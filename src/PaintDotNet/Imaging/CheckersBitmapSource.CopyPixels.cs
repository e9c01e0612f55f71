using PaintDotNet.Rendering;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Imaging;

internal sealed partial class CheckersBitmapSource<TColorBgr32>
{
    /// <summary>
    /// Draws the checkerboard as CheckersRendererBgra32 does (squares of 2 in the standard colours),
    /// the pattern shifted by the constructor's offset plus the requested one, so that pieces line
    /// up into one board.
    /// </summary>
    protected override unsafe void OnCopyPixels(RegionPtr<TColorBgr32> dst, Point2Int32 srcOffset)
    {
        CheckerboardUtil.Render(
            checkerSize: 2,
            pPixels: (ColorBgr32*)dst.Ptr,
            pixelsWidth: dst.Width,
            pixelsHeight: dst.Height,
            stride: dst.Stride,
            srcOffset.X + this.offset.X,
            srcOffset.Y + this.offset.Y);
    }
}
