/*
 * Reads file-drop lists, GDI bitmaps and enhanced metafiles from a clipboard transaction, and
 * checks whether an image can be written as a DIBv5. Each reader returns null instead of throwing
 * when its format is absent or cannot be read, and rethrows only exceptions that ExceptionUtil
 * classes as critical. CanAddDibV5 sizes the image with the private stride helpers, which pad
 * every row to a multiple of 4 bytes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using PaintDotNet.Clipboard;
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.CF;
using PixelFormat = PaintDotNet.Imaging.PixelFormat;

namespace PaintDotNet.SystemLayer.Clipboard;

using Windows = TerraFX.Interop.Windows.Windows;

internal static partial class ClipboardTransactionUtil
{
    /// <summary>
    /// Parses a CF_HDROP block: a DROPFILES header whose pFiles offset points to a run of
    /// null-terminated names ending at an empty name. Returns null when the format is absent or
    /// TryGetNativeData fails.
    /// </summary>
    public static unsafe string[]? TryGetFileDropData(IClipboardTransaction clipTx)
    {
        if (!clipTx.IsNativeDataPresent((uint)CF_HDROP))
        {
            return null;
        }

        List<string> strings = new();

        if (!clipTx.TryGetNativeData((uint)CF_HDROP, data =>
        {
            // A block too small for the header adds no names.
            if (data.Length < sizeof(DROPFILES))
            {
                return;
            }

            DROPFILES* dropFiles = (DROPFILES*)data.Ptr;

            // fWide selects UTF-16 names; otherwise each name is read as single-byte characters.
            if ((bool)dropFiles->fWide)
            {
                // The scan stops at one past the end of the block, so an unterminated list ends at
                // the block's end instead of reading past it.
                ushort* lastPtr = (ushort*)((byte*)dropFiles + data.Length);
                ushort* currentPtr = (ushort*)((byte*)dropFiles + dropFiles->pFiles);
                ushort* pNull = currentPtr;

                while (pNull < lastPtr)
                {
                    for (
                        pNull = currentPtr;
                        pNull < lastPtr && *pNull != (ushort)'\0';
                        pNull++)
                    {
                        continue;
                    }

                    // A zero-length name is the second null of the list terminator, so parsing
                    // stops here.
                    if (pNull == currentPtr)
                    {
                        break;
                    }

                    // The pointer difference counts characters, not bytes. For example, the name
                    // "C:\a" gives pNull - currentPtr = 4.
                    int numChars = checked((int)(pNull - currentPtr));
                    string thisString = new(
                        (char*)currentPtr,
                        0,
                        numChars);

                    strings.Add(thisString);

                    // Move past the null terminating character.
                    currentPtr = pNull + 1;
                    // This keeps pNull equal to the new currentPtr, so the while test ends the
                    // loop when the terminator was the block's last character.
                    pNull++;
                }
            }
            else
            {
                byte* lastPtr = (byte*)((byte*)dropFiles + data.Length);
                byte* currentPtr = (byte*)((byte*)dropFiles + dropFiles->pFiles);
                byte* pNull = currentPtr;

                while (pNull < lastPtr)
                {
                    for (
                        pNull = currentPtr;
                        pNull < lastPtr && *pNull != (byte)'\0';
                        pNull++)
                    {
                        continue;
                    }

                    // As in the wide branch, an empty name ends the list.
                    if (pNull == currentPtr)
                    {
                        break;
                    }

                    int numChars = checked((int)(pNull - currentPtr));
                    string thisString = new(
                        (sbyte*)currentPtr,
                        0,
                        numChars);

                    strings.Add(thisString);

                    // Move past the null terminating character.
                    currentPtr = pNull + 1;
                    pNull++;
                }
            }
        }))
        {
            return null;
        }

        return strings.ToArrayEx();
    }

    /// <summary>
    /// Returns false when the bits per pixel is not a whole number of bytes, when
    /// IsDibV5PixelFormat rejects the format, or when the header plus pixel data would not fit in
    /// 32 bits.
    /// </summary>
    public static unsafe bool CanAddDibV5(PixelFormat wicPixelFormat, SizeInt32 size)
    {
        int bitsPerPixel = wicPixelFormat.GetBitsPerPixel();
        if ((bitsPerPixel % 8) != 0)
        {
            return false;
        }

        int bytesPerPixel = bitsPerPixel / 8;

        if (IsDibV5PixelFormat(wicPixelFormat))
        {
            long dib_biSizeImage64 = GetDibSizeImage64(size.Width, size.Height, bytesPerPixel);
            // The sum is computed in long so that it cannot wrap. For example, 1000×500 at 4 bytes
            // per pixel gives 2,000,000 bytes plus the header, which is well under the limit.
            bool isTooBig = sizeof(BITMAPV5HEADER) + dib_biSizeImage64 > uint.MaxValue;
            return !isTooBig;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Converts the CF_BITMAP handle to a GDI+ Bitmap. The outer catch covers failures while
    /// fetching the handle, and the inner catch covers the conversion itself.
    /// </summary>
    public static Bitmap? TryGetBitmapFromHandle(IClipboardTransaction clipTx)
    {
        Bitmap? result = null;

        try
        {
            if ((bool)Windows.IsClipboardFormatAvailable(CF_BITMAP))
            {
                HBITMAP hBitmap = (HBITMAP)clipTx.TryGetNativeDataHandle(CF_BITMAP);

                if (hBitmap != HBITMAP.NULL)
                {
                    try
                    {
                        result = Image.FromHbitmap((nint)hBitmap);
                    }
                    catch (Exception ex)
                    {
                        if (ExceptionUtil.IsCriticalException(ex))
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
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            result = null;
        }

        return result;
    }

    public static Image? TryGetEmf(IClipboardTransaction clipTx)
    {
        Image? emfImage = null;

        try
        {
            if (clipTx.IsNativeDataPresent((uint)CF_ENHMETAFILE))
            {
                HENHMETAFILE hEmf = (HENHMETAFILE)clipTx.TryGetNativeDataHandle((uint)CF_ENHMETAFILE);
                if (hEmf != HENHMETAFILE.NULL)
                {
                    try
                    {
                        // Passing true makes the Metafile delete the EMF handle when it is
                        // disposed.
                        emfImage = new Metafile((nint)hEmf, true);
                    }
                    catch (Exception ex)
                    {
                        if (ExceptionUtil.IsCriticalException(ex))
                        {
                            throw;
                        }

                        emfImage = null;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            emfImage = null;
        }

        return emfImage;
    }

    private static int GetDibStride(int width, int bytesPerPixel)
    {
        // Rounds each row up to a 4-byte boundary. For example, 5 pixels at 3 bytes per pixel
        // gives (15 + 3) / 4 * 4 = 16.
        return ((width * bytesPerPixel) + 3) / 4 * 4;
    }

    private static long GetDibSizeImage64(int width, int height, int bytesPerPixel)
    {
        int stride = GetDibStride(width, bytesPerPixel);
        // Widening to long before the multiply keeps a large height × stride from overflowing int.
        return (long)height * stride;
    }
}
