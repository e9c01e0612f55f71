using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using GdipPixelFormat = System.Drawing.Imaging.PixelFormat;
using PixelFormat = PaintDotNet.Imaging.PixelFormat;

namespace PaintDotNet.Drawing;

/// <summary>
/// Presents a GDI+ <see cref="Image"/> as an <see cref="IBitmapSource"/>. The image is not copied:
/// its pixels are read each time they are copied out, so changes made to the image are seen
/// through the adapter. The adapter does not own the image; whoever made it keeps it alive and
/// disposes it. The pixel format is the one asked for, or (null) the one matching the image's own
/// format (24-bit RGB, 32-bit RGB, premultiplied or straight BGRA; any other format is read as
/// straight BGRA).
/// </summary>
internal sealed class GdipImageBitmapSourceAdapter
    : BitmapSourceImpl
{
    private readonly Image image;
    private readonly PixelFormat pixelFormat;
    private readonly GdipPixelFormat gdipPixelFormat;
    private readonly SizeInt32 size;
    private readonly Vector2Double resolution;

    public GdipImageBitmapSourceAdapter(Image image, PixelFormat? pixelFormat)
    {
        ArgumentNullException.ThrowIfNull(image);

        this.image = image;
        this.pixelFormat = pixelFormat ?? GetPixelFormat(image.PixelFormat);
        this.gdipPixelFormat = this.pixelFormat.GetGdipPixelFormat();
        this.size = new SizeInt32(image.Width, image.Height);
        this.resolution = new Vector2Double(image.HorizontalResolution, image.VerticalResolution);
    }

    private static PixelFormat GetPixelFormat(GdipPixelFormat gdipPixelFormat)
    {
        switch (gdipPixelFormat)
        {
            case GdipPixelFormat.Format24bppRgb:
                return PixelFormats.Bgr24;

            case GdipPixelFormat.Format32bppRgb:
                return PixelFormats.Bgr32;

            case GdipPixelFormat.Format32bppPArgb:
                return PixelFormats.Pbgra32;

            case GdipPixelFormat.Format32bppArgb:
            default:
                return PixelFormats.Bgra32;
        }
    }

    public override SizeInt32 Size => this.size;

    public override Vector2Double Resolution => this.resolution;

    public override PixelFormat PixelFormat => this.pixelFormat;

    /// <summary>
    /// These formats have no palette.
    /// </summary>
    public override IPalette GetPalette() => null!;

    public override unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        VerifyNotDisposed();

        RectInt32 rect = srcRect ?? new RectInt32(Point2Int32.Zero, this.size);
        if (!new RectInt32(Point2Int32.Zero, this.size).Contains(rect))
        {
            throw new ArgumentOutOfRangeException(nameof(srcRect));
        }

        if (rect.Width == 0 || rect.Height == 0)
        {
            return;
        }

        int bytesPerPixel = Image.GetPixelFormatSize(this.gdipPixelFormat) / 8;
        long minBufferSize = ((long)bufferStride * (rect.Height - 1)) + ((long)rect.Width * bytesPerPixel);
        if (bufferStride < rect.Width * bytesPerPixel || bufferSize < minBufferSize)
        {
            throw new ArgumentException("the buffer is too small for the rectangle");
        }

        Rectangle gdipRect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);

        if (this.image is Bitmap bitmap)
        {
            // GDI+ converts the pixels straight into the caller's buffer.
            BitmapData bitmapData = new BitmapData
            {
                Width = rect.Width,
                Height = rect.Height,
                Stride = bufferStride,
                PixelFormat = this.gdipPixelFormat,
                Scan0 = (IntPtr)pBuffer
            };

            lock (bitmap)
            {
                bitmap.LockBits(gdipRect, ImageLockMode.ReadOnly | ImageLockMode.UserInputBuffer, this.gdipPixelFormat, bitmapData);
                bitmap.UnlockBits(bitmapData);
            }
        }
        else
        {
            // Other images (metafiles) are drawn into a bitmap over the caller's buffer; SourceCopy
            // writes their pixels, alpha included, without blending.
            using Bitmap dstBitmap = new Bitmap(rect.Width, rect.Height, bufferStride, this.gdipPixelFormat, (IntPtr)pBuffer);
            using Graphics g = Graphics.FromImage(dstBitmap);
            g.CompositingMode = CompositingMode.SourceCopy;

            lock (this.image)
            {
                g.DrawImage(this.image, new Rectangle(0, 0, rect.Width, rect.Height), gdipRect, GraphicsUnit.Pixel);
            }
        }
    }
}
