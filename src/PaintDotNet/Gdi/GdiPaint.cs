/*
 * Fills rectangles with a solid color and copies GDI bitmaps onto a device context through plain
 * Win32 GDI calls. Each ClearRect overload makes a temporary brush, selects it, fills, reselects
 * the previous brush and deletes its own. The BitBlt helpers copy through a temporary memory DC
 * that is always deleted.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Interop;
using PaintDotNet.Interop;
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Gdi
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal static class GdiPaint
    {
        public static void ClearRect(nint hdc, RectInt32 rect)
        {
            ClearRect((HDC)hdc, rect);
        }

        private static unsafe void ClearRect(HDC hdc, RectInt32 rect)
        {
            RECT rc = (RECT)CastOperators.__cast(in rect);

            // A COLORREF with all channels zero, so this overload fills with black.
            HBRUSH hbrush = Windows.CreateSolidBrush(new COLORREF(0, 0, 0));
            HGDIOBJ hbrushPrev = Windows.SelectObject(hdc, hbrush);

            _ = Windows.FillRect(hdc, &rc, hbrush);

            _ = Windows.SelectObject(hdc, hbrushPrev);
            // The brush is deleted only after the previous one is reselected, since GDI objects
            // still selected into a DC should not be deleted.
            _ = Windows.DeleteObject(hbrush);
        }

        public static void ClearRect(nint hdc, RectInt32 rect, ColorBgr24 color)
        {
            // The color's Bgr value is passed straight through as the brush's COLORREF.
            ClearRect((HDC)hdc, rect, color.Bgr);
        }

        private static unsafe void ClearRect(HDC hdc, RectInt32 rect, uint color)
        {
            RECT rc = (RECT)CastOperators.__cast(in rect);

            HBRUSH hbrush = Windows.CreateSolidBrush(color);
            HGDIOBJ hbrushPrev = Windows.SelectObject(hdc, hbrush);

            _ = Windows.FillRect(hdc, &rc, hbrush);

            _ = Windows.SelectObject(hdc, hbrushPrev);
            _ = Windows.DeleteObject(hbrush);
        }

        // target control, target rectangle, bitmap, bitmap offset, raster op
        internal static void BitBltBitmapToDC(HDC hdcTarget, RectInt32 targetRect, HBITMAP hSourceBitmap, Point2Int32 sourceOffset, uint rop = 0x00CC0020)
        {
            HDC hdcBitmap = HDC.NULL;

            try
            {
                // select the bitmap into a device context
                hdcBitmap = Windows.CreateCompatibleDC(hdcTarget);
                // The memory DC was created compatible with the target so BitBlt can copy between
                // the two.
                _ = Windows.SelectObject(hdcBitmap, hSourceBitmap);

                // blit it over
                _ = Windows.BitBlt(
                    hdcTarget,
                    targetRect.X,
                    targetRect.Y,
                    targetRect.Width,
                    targetRect.Height,
                    hdcBitmap,
                    sourceOffset.X,
                    sourceOffset.Y,
                    rop);
            }
            finally
            {
                if (hdcBitmap != HDC.NULL)
                {
                    // This runs even if a call above throws, and the check skips deletion when
                    // CreateCompatibleDC returned no DC.
                    Windows.DeleteDC(hdcBitmap);
                }
            }
        }

        // target control, bitmap, bitmap size, raster op
        internal static void BitBltBitmapToDC(HDC hdcTarget, HBITMAP hBitmap, SizeInt32 bitmapSize, uint rop = 0x00CC0020)
        {
            // Copies the whole bitmap from its origin to the target's top-left corner; for
            // example, a 64x32 bitmap fills the target rectangle (0, 0, 64, 32).
            BitBltBitmapToDC(hdcTarget, new RectInt32(Point2Int32.Zero, bitmapSize), hBitmap, Point2Int32.Zero, rop);
        }
    }
}
