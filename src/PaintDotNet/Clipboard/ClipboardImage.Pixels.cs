using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Clipboard;

internal sealed partial class ClipboardImage<TPixel>
{
    /// <summary>
    /// The image of a bitmap read from the clipboard: it keeps its own reference to the bitmap,
    /// locked whole for reading, and is itself that lock.
    /// </summary>
    public ClipboardImage(IIccBitmap<TPixel> iccBitmap)
        : base(iccBitmap.Size, iccBitmap.Resolution)
    {
        this.iccBitmap = ObjectRefExtensions.CreateRef<IIccBitmap<TPixel>>(iccBitmap);
        this.bitmapLock = iccBitmap.Lock(new RectInt32(Point2Int32.Zero, iccBitmap.Size), BitmapLockOptions.Read);
    }

    protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
    {
        this.bitmapLock!.AsRegionPtr().Slice(new RectInt32(srcOffset, dst.Size)).CopyTo(dst);
    }
}
