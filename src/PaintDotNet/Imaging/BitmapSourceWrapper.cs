/*
 * Exposes another bitmap source through the BitmapSourceImpl base, forwarding size, resolution,
 * pixel format, palette and pixel copies to it unchanged. It takes its own reference with
 * CreateRef at construction and frees that reference on dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class BitmapSourceWrapper
    : BitmapSourceImpl,
      IInternalObjectRefWrapper
{
    private IBitmapSource source;

    public BitmapSourceWrapper(IBitmapSource source)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);

        base.Dispose(disposing);
    }

    public IBitmapSource Source => source;

    public override SizeInt32 Size => source.Size;

    public override Vector2Double Resolution => source.Resolution;

    public override PixelFormat PixelFormat => source.PixelFormat;

    public override IPalette GetPalette()
    {
        return source.GetPalette();
    }

    public override unsafe void CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect)
    {
        source.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    /// <summary>
    /// Returns the stored source directly without calling CreateRef, so the caller receives no
    /// reference of its own.
    /// </summary>
    IObjectRef IInternalObjectRefWrapper.GetInternalObjectNoAddRef() => source;
}
