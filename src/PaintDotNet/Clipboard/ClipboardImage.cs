/*
 * Presents a clipboard image as a pixel source that is also its own bitmap lock. Color context and
 * profile come from the held ICC bitmap, while buffer pointer, stride and size forward to the held
 * lock. Both fields must be set before these members are used, because each accessor dereferences
 * its field without a null check.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Clipboard;

internal sealed partial class ClipboardImage<TPixel>
    : BitmapSourceBase<TPixel>, IClipboardImage<TPixel>, IBitmapLock<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IIccBitmap<TPixel>? iccBitmap;
    private IBitmapLock<TPixel>? bitmapLock;

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref iccBitmap, disposing);
        DisposableUtil.Free(ref bitmapLock, disposing);
        base.Dispose(disposing);
    }

    public IColorContext ColorContext => iccBitmap!.ColorContext;

    public IColorProfile ColorProfile => iccBitmap!.ColorProfile;

    unsafe TPixel* IBitmapLock<TPixel>.Buffer => bitmapLock!.Buffer;

    unsafe void* IBitmapLock.Buffer => ((IBitmapLock)bitmapLock!).Buffer;

    int IBitmapLock.BufferStride => bitmapLock!.BufferStride;

    nuint IBitmapLock.BufferSize => bitmapLock!.BufferSize;

    /// <summary>
    /// Returns a reference to this same object rather than a new lock, so pixel reads go through
    /// the forwarded buffer members.
    /// </summary>
    public new IBitmapLock<TPixel> Lock() => this.CreateRef<IBitmapLock<TPixel>>();

    IBitmapLock IClipboardImage.Lock() => Lock();

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
