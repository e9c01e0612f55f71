/*
 * Reads a device-independent bitmap from the clipboard into a new Surface. The transaction passes
 * the raw CF_DIB bytes to a callback, which sizes a surface from the bitmap header, copies the
 * pixels through an aliased bitmap, and keeps the surface only when the copy succeeds. The caller
 * then owns the returned surface.
 */
using PaintDotNet.Imaging;
using PaintDotNet.SystemLayer;
using System.Drawing;

namespace PaintDotNet.Clipboard;

internal sealed class DibSurfaceBgraClipboardReader
    : ClipboardReaderImpl<Surface?>
{
    public DibSurfaceBgraClipboardReader(
        IClipboardTransaction transaction)
        : base(transaction)
    {
    }

    protected override bool OnIsDataMaybeAvailable() => this.Transaction.IsNativeDataPresent((uint)RegisteredFormatIds.CF_DIB);

    protected override unsafe Surface? OnMaybeGetDataT()
    {
        Surface? result = null;

        // The surface leaves only through result. If TryGetNativeData returns false, or the
        // callback leaves result null, the method returns null, and it first frees any surface
        // already stored.
        if (!this.Transaction.TryGetNativeData((uint)RegisteredFormatIds.CF_DIB, delegate (void* pData, long dataLength)
        {
            Size size = default;
            if (PdnGraphics.TryGetBitmapInfoSize((byte*)pData, dataLength, ref size))
            {
                var surface = new Surface(size.Width, size.Height);
                bool success = false;

                try
                {
                    using (var bitmap = surface.CreateAliasedBitmap(true))
                    {
                        success = PdnGraphics.TryCopyFromBitmapInfo(bitmap, (byte*)pData, dataLength);
                    }
                }
                finally
                {
                    if (success)
                    {
                        surface.DetectAndFixDishonestAlpha();
                        result = surface;
                    }
                    else
                    {
                        DisposableUtil.Free(ref surface);
                    }
                }
            }
        }) || (result is null))
        {
            DisposableUtil.Free(ref result);
            return null;
        }

        return result;
    }
}
