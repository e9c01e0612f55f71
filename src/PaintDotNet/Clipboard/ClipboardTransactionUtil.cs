/*
 * Helpers that read native clipboard formats from an IClipboardTransaction and check sizes for
 * writing DIBs. TryGetFileDropData parses a CF_HDROP block into file paths. TryGetBitmapFromHandle
 * and TryGetEmf wrap CF_BITMAP and CF_ENHMETAFILE handles in System.Drawing images. CanAddDibV5
 * decides from pixel format and size whether a BITMAPV5HEADER DIB can hold an image, using the
 * private stride and size helpers. The image readers return null for absent or unusable data and
 * rethrow only exceptions that IsCriticalException flags.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Drawing;
using Bitmap = System.Drawing.Bitmap;
using TerraFX.Interop.Windows;

using DrawingImaging = System.Drawing.Imaging;
using static PaintDotNet.Gdi.DibV5Helpers;

namespace PaintDotNet.Clipboard
{
    internal static partial class ClipboardTransactionUtil
    {
        /// <summary>
        /// Returns null when CF_HDROP is absent or the data cannot be fetched; otherwise an array
        /// of the parsed paths, which can be empty.
        /// </summary>
        public static unsafe string[]? TryGetFileDropData(IClipboardTransaction clipTx)
        {
            if (!clipTx.IsNativeDataPresent(CF.CF_HDROP))
            {
                return null;
            }

            List<string> strings = [];

            bool tryGetOk = clipTx.TryGetNativeData(
                TerraFX.Interop.Windows.CF.CF_HDROP,
                data =>
                {
                    // A block shorter than the DROPFILES header holds no list, so nothing is
                    // added.
                    if (data.Length < sizeof(DROPFILES))
                    {
                        return;
                    }

                    var pDropFiles = (DROPFILES*)data.Ptr;

                    // fWide selects UTF-16 names; otherwise names are read as single-byte ANSI
                    // strings.
                    if (pDropFiles->fWide)
                    {
                        // Unicode

                        var pEnd = (ushort*)((byte*)pDropFiles + data.Length);
                        // pFiles is a byte offset from the start of the DROPFILES struct to the
                        // first name, and each name ends with a NUL. An empty name ends the list.
                        // For "a\0bc\0\0" the first pass takes "a" (count 1) and the second takes
                        // "bc" (count 2). The third pass stops at once on the extra NUL and
                        // returns.
                        var pFirstString = (ushort*)((byte*)pDropFiles + pDropFiles->pFiles);
                        var p = pFirstString;

                        while (p < pEnd)
                        {
                            // The p < pEnd test keeps the scan inside the block even if the final
                            // NUL is missing; a name cut off by the end is still added.
                            while (p < pEnd && *p != '\0')
                            {
                                ++p;
                            }

                            if (p == pFirstString)
                            {
                                return;
                            }

                            // checked turns a length beyond int range into an OverflowException
                            // instead of a wrapped count.
                            int count = checked((int)(p - pFirstString));
                            var s = new string((char*)pFirstString, 0, count);
                            strings.Add(s);

                            // Step past the terminating NUL so the next name starts after it.
                            pFirstString = p + 1;
                            ++p;
                        }
                    }
                    else
                    {
                        // ANSI

                        var pEnd = (byte*)pDropFiles + data.Length;
                        var pFirstString = (byte*)pDropFiles + pDropFiles->pFiles;
                        var p = pFirstString;

                        while (p < pEnd)
                        {
                            while (p < pEnd && *p != '\0')
                            {
                                ++p;
                            }

                            if (p == pFirstString)
                            {
                                return;
                            }

                            int count = checked((int)(p - pFirstString));
                            var s = new string((sbyte*)pFirstString, 0, count);
                            strings.Add(s);

                            pFirstString = p + 1;
                            ++p;
                        }
                    }
                });

            if (!tryGetOk)
            {
                return null;
            }

            return strings.ToArray();
        }

        /// <summary>
        /// True only for whole-byte formats that IsDibV5PixelFormat accepts whose header plus
        /// padded pixel data fits in 32 bits. Example: 1000 by 1000 at 4 bytes per pixel gives
        /// stride 4000 and 4,000,000 image bytes plus the header size.
        /// </summary>
        public static unsafe bool CanAddDibV5(PixelFormat wicPixelFormat, SizeInt32 size)
        {
            int wicPixelFormatBitsPerPixel = wicPixelFormat.GetBitsPerPixel();

            // Formats whose bit count is not a multiple of 8, such as 1 or 4 bits per pixel, are
            // rejected before bytes per pixel are computed.
            if (wicPixelFormatBitsPerPixel % 8 != 0)
            {
                return false;
            }

            int wicPixelFormatBytesPerPixel = wicPixelFormatBitsPerPixel / 8;

            if (IsDibV5PixelFormat(wicPixelFormat))
            {
                long imageBytesNeeded = GetDibSizeImage64(
                    size.Width,
                    size.Height,
                    wicPixelFormatBytesPerPixel);

                long dibSizeNeeded = sizeof(BITMAPV5HEADER) + imageBytesNeeded;

                // DIB stores image byte size in 32-bit ints, so we've got to be within that limit as well.
                if (dibSizeNeeded > uint.MaxValue)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks Windows directly whether CF_BITMAP is available, then takes the handle from the
        /// transaction. A non-critical failure at either step yields null.
        /// </summary>
        public static Bitmap? TryGetBitmapFromHandle(IClipboardTransaction clipTx)
        {
            Bitmap? result = null;

            try
            {
                if (TerraFX.Interop.Windows.Windows.IsClipboardFormatAvailable(CF.CF_BITMAP))
                {
                    var hBitmap = (HBITMAP)clipTx.TryGetNativeDataHandle(CF.CF_BITMAP);

                    if (hBitmap != HBITMAP.NULL)
                    {
                        try
                        {
                            result = Image.FromHbitmap((nint)hBitmap);
                        }
                        catch (Exception ex)
                        {
                            if (ex.IsCriticalException())
                            {
                                throw;
                            }

                            result = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                result = null;
            }

            return result;
        }

        /// <summary>
        /// Same shape as TryGetBitmapFromHandle for CF_ENHMETAFILE, but presence is checked through
        /// the transaction.
        /// </summary>
        public static Image? TryGetEmf(IClipboardTransaction clipTx)
        {
            Image? result = null;

            try
            {
                if (clipTx.IsNativeDataPresent(CF.CF_ENHMETAFILE))
                {
                    var hemf = (HENHMETAFILE)clipTx.TryGetNativeDataHandle(CF.CF_ENHMETAFILE);
                    if (hemf != HENHMETAFILE.NULL)
                    {
                        try
                        {
                            // The true argument makes the Metafile delete the handle when it is
                            // disposed, so the returned Image owns it.
                            result = new DrawingImaging.Metafile((nint)hemf, true);
                        }
                        catch (Exception ex)
                        {
                            if (ex.IsCriticalException())
                            {
                                throw;
                            }

                            result = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                result = null;
            }

            return result;
        }

        /// <summary>
        /// DIB rows are padded to a multiple of 4 bytes: width 3 at 3 bytes per pixel is 9 bytes,
        /// and (9 + 3) / 4 * 4 gives 12.
        /// </summary>
        private static int GetDibStride(int width, int bytesPerPixel)
        {
            return ((width * bytesPerPixel) + 3) / 4 * 4;
        }

        private static long GetDibSizeImage64(int width, int height, int bytesPerPixel)
        {
            int stride = GetDibStride(width, bytesPerPixel);
            // The stride is widened to long before multiplying, so height times stride is not
            // computed in 32 bits.
            return height * ((long)stride);
        }
    }
}
