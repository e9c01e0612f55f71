using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Tools.Shapes;

partial class AliasedPolyLineRasterizer
{
    /// <summary>
    /// How many written pixels go between two looks at the cancellation token.
    /// </summary>
    private const int cancellationCheckInterval = 4096;

    /// <summary>
    /// Writes one pixel of the line, in path order. Each written pixel takes the next entry of the
    /// dash mask (wrapping around): the pixel is set opaque in the destination mask when that entry
    /// is on and the pixel lies in the mask (clipBounds, in canvas coordinates; the mask's origin
    /// is at renderOffset); when it is off, the pixel is a gap of the dash pattern.
    /// </summary>
    private void Write(Point2Int32 pixel)
    {
        this.lastPixel = pixel;
        ++this.pixelCount;

        if (this.pixelCount % cancellationCheckInterval == 0)
        {
            this.cancellationToken.ThrowIfCancellationRequested();
        }

        bool isDashOn = this.dashMask.Span[this.dashMaskIndex];
        this.dashMaskIndex = (this.dashMaskIndex + 1) % this.dashMask.Length;

        if (isDashOn && this.clipBounds.Contains(pixel.X, pixel.Y))
        {
            this.dstMask[pixel.X - this.renderOffset.X, pixel.Y - this.renderOffset.Y] = ColorAlpha8.Opaque;
        }
    }
}
