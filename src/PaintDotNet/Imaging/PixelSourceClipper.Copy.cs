using System;
using System.Drawing;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging;

internal sealed partial class PixelSourceClipper
{
    /// <summary>
    /// The clipper shows only sourceRect of the source: its size is the rectangle's, and its
    /// coordinates start at the rectangle's top left corner.
    /// </summary>
    public int Width => this.sourceRect.Width;

    public int Height => this.sourceRect.Height;

    public void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
    {
        if (sourceArea.X < 0 || sourceArea.Y < 0 || sourceArea.Right > this.Width || sourceArea.Bottom > this.Height)
        {
            throw new ArgumentOutOfRangeException(nameof(sourceArea));
        }

        this.source.CopyPixels(
            new Rectangle(sourceArea.X + this.sourceRect.X, sourceArea.Y + this.sourceRect.Y, sourceArea.Width, sourceArea.Height),
            cbStride,
            buffer);
    }
}
