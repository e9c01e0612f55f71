using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Gives another bitmap source's pixels under another pixel format of the same size per pixel
/// (for instance straight BGRA32 read as premultiplied BGRA32). The bytes pass through untouched.
/// </summary>
internal sealed class ReinterpretedBitmapSource
    : RefTrackedObject,
      IBitmapSource
{
    private IBitmapSource source;
    private readonly PixelFormat pixelFormat;

    /// <summary>
    /// Takes its own reference to the source; the caller still frees its own.
    /// </summary>
    public ReinterpretedBitmapSource(IBitmapSource source, in PixelFormat pixelFormat)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Only the meaning of the bits may change, not their size.
        if (source.PixelFormat.GetBitsPerPixel() != pixelFormat.GetBitsPerPixel())
        {
            ExceptionUtil.ThrowArgumentException(nameof(pixelFormat));
        }

        this.source = source.CreateRef();
        this.pixelFormat = pixelFormat;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public PixelFormat PixelFormat => this.pixelFormat;

    public SizeInt32 Size => this.source.Size;

    public Vector2Double Resolution => this.source.Resolution;

    public IPalette GetPalette() => this.source.GetPalette();

    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        this.source.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}
