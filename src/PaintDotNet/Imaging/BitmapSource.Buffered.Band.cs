using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

internal sealed partial class BufferedBitmap<TPixel>
{
    private readonly CriticalSection? sync;
    private IBitmapSource<TPixel> source;
    private readonly int maxBufferHeightLog2;
    private IBitmap<TPixel> buffer;
    private IBitmapLock<TPixel> bufferLock;
    private readonly RegionPtr<TPixel> bufferRegion;

    // The band of source rows [bufferTop, bufferBottom) that the buffer holds, full width.
    private int bufferTop;
    private int bufferBottom;

    /// <summary>
    /// Rows are served from the band; a row outside it reloads the band from the source, starting
    /// at that row and as tall as the buffer (less at the bottom of the image). Reading top to
    /// bottom therefore reads each source row once.
    /// </summary>
    protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
    {
        this.sync?.Enter();
        try
        {
            int bufferHeight = this.bufferRegion.Height;
            int sourceHeight = Size.Height;
            int y = 0;
            while (y < dst.Height)
            {
                int srcY = srcOffset.Y + y;
                if (srcY < this.bufferTop || srcY >= this.bufferBottom)
                {
                    int bandBottom = System.Math.Min(sourceHeight, srcY + bufferHeight);
                    this.bufferTop = srcY;
                    this.bufferBottom = srcY;
                    this.source.CopyPixels(this.bufferRegion.SliceRows(0, bandBottom - srcY), new Point2Int32(0, srcY));
                    this.bufferBottom = bandBottom;
                }

                int rows = System.Math.Min(dst.Height - y, this.bufferBottom - srcY);
                this.bufferRegion
                    .Slice(new RectInt32(srcOffset.X, srcY - this.bufferTop, dst.Width, rows))
                    .CopyTo(dst.SliceRows(y, rows));
                y += rows;
            }
        }
        finally
        {
            this.sync?.Exit();
        }
    }
}
