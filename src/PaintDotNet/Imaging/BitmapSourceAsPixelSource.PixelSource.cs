using System;
using System.Drawing;
using PaintDotNet.Rendering;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging;

internal sealed partial class BitmapSourceAsPixelSource
    : IPixelSource
{
    /// <summary>
    /// The pixel source shows sourceRect of the bitmap: its size is the rectangle's, and the
    /// requested area is offset by the rectangle's location before the copy.
    /// </summary>
    public int Width => this.sourceRect.Width;

    public int Height => this.sourceRect.Height;

    public void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
    {
        RectInt32 intSourceArea = (RectInt32)sourceArea;
        RectInt32 absoluteSourceArea = RectInt32.Offset(intSourceArea, this.sourceRect.Location);
        CopyPixelsImpl(absoluteSourceArea, cbStride, buffer);
    }
}
