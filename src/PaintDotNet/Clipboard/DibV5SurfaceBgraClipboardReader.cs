/*
 * Reads a CF_DIBV5 bitmap from an open clipboard transaction and turns it into a Surface.
 * OnIsDataMaybeAvailable only checks that the format is present. OnMaybeGetDataT asks the
 * transaction for the raw bytes, reads the header for the size, allocates a surface and copies the
 * pixels into it. Every failed step yields null, and no half-built surface is kept.
 */
using PaintDotNet.Imaging;
using PaintDotNet.SystemLayer;
using PaintDotNet.SystemLayer.Clipboard;
using System.Drawing;

namespace PaintDotNet.Clipboard;

internal sealed class DibV5SurfaceBgraClipboardReader
    : ClipboardReaderImpl<Surface?>
{
    public DibV5SurfaceBgraClipboardReader(IClipboardTransaction transaction)
        : base(transaction)
    {
    }

    protected override bool OnIsDataMaybeAvailable() => this.Transaction.IsNativeDataPresent((uint)RegisteredFormatIds.CF_DIBV5);

    /// <summary>
    /// The delegate runs inside TryGetNativeData and reports its outcome only through the captured
    /// result, so both a false return and a null result are treated as failure.
    /// </summary>
    protected override unsafe Surface? OnMaybeGetDataT()
    {
        Surface? result = null;

        if (!this.Transaction.TryGetNativeData((uint)RegisteredFormatIds.CF_DIBV5, delegate (void* pData, long dataLength)
        {
            Size size = default;
            bool isBgr555SourcePixelFormat = default;
            if (PdnGraphics.TryGetBitmapV5Info((byte*)pData, dataLength, ref size, ref isBgr555SourcePixelFormat))
            {
                // Data that TryGetBitmapV5Info flags through isBgr555SourcePixelFormat is not
                // decoded here; it leaves result null, so the method returns null.
                if (!isBgr555SourcePixelFormat)
                {
                    // The surface is sized from the header before any pixels are read. The finally
                    // block either hands it to result or frees it, so a throwing copy cannot leak
                    // it.
                    var surface = new Surface(size.Width, size.Height);
                    bool success = false;

                    try
                    {
                        // The pixels are copied into a bitmap created over the surface; only the
                        // surface is kept after the bitmap is disposed.
                        using (var bitmap = surface.CreateAliasedBitmap(true))
                        {
                            if (PdnGraphics.TryCopyFromBitmapV5(bitmap, (byte*)pData, dataLength, out bool hasNonZeroAlpha))
                            {
                                // When no pixel has a non-zero alpha, the data is rejected rather
                                // than turned into a fully transparent surface.
                                if (!hasNonZeroAlpha)
                                {
                                    success = false;
                                }
                                else
                                {
                                    success = true;
                                }
                            }
                            else
                            {
                                success = false;
                            }
                        }
                    }
                    finally
                    {
                        if (success)
                        {
                            result = surface;
                        }
                        else
                        {
                            DisposableUtil.Free(ref surface);
                        }
                    }
                }
            }
        }) || (result is null))
        {
            // This frees result in case TryGetNativeData returned false after the delegate had
            // already set it.
            DisposableUtil.Free(ref result);
            return null;
        }

        return result;
    }
}
