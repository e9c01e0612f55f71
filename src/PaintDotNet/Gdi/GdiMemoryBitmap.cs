/*
 * Owns a GDI memory device context with a 32-bit top-down DIB section selected into it, so GDI
 * drawing through Hdc lands in a pixel buffer readable through Pixels. The constructor creates the
 * DC, then the DIB, then selects the DIB; Dispose undoes these steps in reverse order. Flush
 * forces pending batched GDI calls to complete before the pixels are read. SetViewportMapping and
 * SetTransform change how logical coordinates map onto those pixels.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using System.Runtime.InteropServices;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed unsafe class GdiMemoryBitmap : Disposable
{
    private HDC memoryDC;
    private HBITMAP dibSection;
    private HGDIOBJ previousBitmap;
    private uint* pixels;

    private readonly SizeInt32 size;

    public GdiMemoryBitmap(SizeInt32 size)
    {
        // Both dimensions must be at least 1; a zero or negative size throws before any GDI object
        // exists.
        ArgumentOutOfRangeException.ThrowIfLessThan(size.Width, 1);
        ArgumentOutOfRangeException.ThrowIfLessThan(size.Height, 1);

        this.size = size;

        // A null reference DC gives a memory DC compatible with the screen.
        this.memoryDC = Windows.CreateCompatibleDC(HDC.NULL);

        if (this.memoryDC == HDC.NULL)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.CreateCompatibleDC)}() returned {nameof(HDC.NULL)}", error);
        }

        BITMAPINFO bitmapInfo = default;
        bitmapInfo.bmiHeader.biSize = (uint)sizeof(BITMAPINFOHEADER);
        bitmapInfo.bmiHeader.biWidth = size.Width;
        // A negative height makes the DIB top-down, so pixel (x, y) is Pixels[y * Width + x]; for
        // example, (3, 2) in a 10-wide bitmap is index 23.
        bitmapInfo.bmiHeader.biHeight = -size.Height;
        bitmapInfo.bmiHeader.biPlanes = 1;
        bitmapInfo.bmiHeader.biBitCount = 32;
        bitmapInfo.bmiHeader.biCompression = Windows.BI_RGB;

        void* hBitmapPixels = null;

        this.dibSection = Windows.CreateDIBSection(HDC.NULL, &bitmapInfo, Windows.DIB_RGB_COLORS, &hBitmapPixels, HANDLE.NULL, 0);

        if (this.dibSection == HBITMAP.NULL || (nint)hBitmapPixels == 0)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.CreateDIBSection)}() failed", error);
        }

        this.pixels = (uint*)hBitmapPixels;

        // The returned old bitmap is kept so Dispose can select it back before the DC is deleted.
        this.previousBitmap = Windows.SelectObject(this.memoryDC, this.dibSection);
    }

    protected override void Dispose(bool disposing)
    {
        if (this.memoryDC != HDC.NULL)
        {
            // The DIB must be deselected before DeleteObject, because GDI will not delete a bitmap
            // that is still selected into a DC.
            if (this.previousBitmap != HGDIOBJ.NULL)
            {
                Windows.SelectObject(this.memoryDC, this.previousBitmap);
                this.previousBitmap = HGDIOBJ.NULL;
            }

            Windows.DeleteDC(this.memoryDC);
            this.memoryDC = HDC.NULL;
        }

        if (this.dibSection != HBITMAP.NULL)
        {
            Windows.DeleteObject(this.dibSection);
            this.dibSection = HBITMAP.NULL;
        }

        this.pixels = null;

        base.Dispose(disposing);
    }

    public HDC Hdc => this.memoryDC;
    public SizeInt32 Size => this.size;
    public uint* Pixels => this.pixels;

    public void Flush()
    {
        Windows.GdiFlush();
    }

    public void SetViewportMapping(SizeInt32 windowExtent, SizeInt32 viewportExtent, Vector2Int32 viewportOrigin)
    {
        // Set MM_ANISOTROPIC so arbitrary logical-to-device scales are allowed.
        if (Windows.SetMapMode(this.memoryDC, Windows.MM_ANISOTROPIC) == 0)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.SetMapMode)}() returned 0", error);
        }

        // Window extent = logical size.
        SIZE windowExtentResult;
        if (Windows.SetWindowExtEx(this.memoryDC, windowExtent.Width, windowExtent.Height, &windowExtentResult) == FALSE)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.SetWindowExtEx)}() returned FALSE", error);
        }

        // Viewport extent = device surface size (scale target).
        if (Windows.SetViewportExtEx(this.memoryDC, viewportExtent.Width, viewportExtent.Height, &windowExtentResult) == FALSE)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.SetViewportExtEx)}() returned FALSE", error);
        }

        // Logical (0,0) lands on this device point after scaling. For example, window 100x100,
        // viewport 200x50 and origin (10,0) map logical (50,50) to device (110,25).
        POINT viewportOriginResult;
        if (Windows.SetViewportOrgEx(this.memoryDC, viewportOrigin.X, viewportOrigin.Y, &viewportOriginResult) == FALSE)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.SetViewportOrgEx)}() returned FALSE", error);
        }
    }

    public void SetTransform(Matrix3x2Float transform)
    {
        // SetWorldTransform only works in GM_ADVANCED mode.
        if (Windows.SetGraphicsMode(this.memoryDC, Windows.GM_ADVANCED) == 0)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.SetGraphicsMode)}() returned 0", error);
        }

        // A logical point (x, y) becomes (x*M11 + y*M21 + OffsetX, x*M12 + y*M22 + OffsetY), and
        // the window-to-viewport mapping is applied after that.
        XFORM xform = default;
        xform.eM11 = transform.M11;
        xform.eM12 = transform.M12;
        xform.eM21 = transform.M21;
        xform.eM22 = transform.M22;
        xform.eDx = transform.OffsetX;
        xform.eDy = transform.OffsetY;

        if (Windows.SetWorldTransform(this.memoryDC, &xform) == FALSE)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.SetWorldTransform)}() returned FALSE", error);
        }
    }
}
