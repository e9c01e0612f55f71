using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Shell;

// The result half of the helper, carried over from the system layer's older copy: the thumbnail is
// handed to the shell as a top-down 32-bit DIB section with straight ARGB alpha.
internal sealed partial class ThumbnailProviderHelper
{
    public unsafe void SetResult(IImagingFactory wicFactory, IBitmapSource source)
    {
        using IBitmapSource<ColorBgra32> temp = source.CreateFormatConverter<ColorBgra32>();
        SizeInt32 size = temp.Size;
        // A negative height makes the DIB top-down. 32 bits with BI_RGB leaves the fourth byte of
        // each pixel for alpha.
        BITMAPINFO bitmapInfo = new()
        {
            bmiHeader = new()
            {
                biSize = (uint)sizeof(BITMAPINFOHEADER),
                biWidth = size.Width,
                biHeight = -size.Height,
                biPlanes = 1,
                biBitCount = 32,
                biCompression = TerraFX.Interop.Windows.Windows.BI_RGB,
            },
        };

        HBITMAP hbitmap = HBITMAP.NULL;

        try
        {
            void* pBits = null;
            hbitmap = TerraFX.Interop.Windows.Windows.CreateDIBSection(HDC.NULL, &bitmapInfo, TerraFX.Interop.Windows.Windows.DIB_RGB_COLORS, &pBits, HANDLE.NULL, 0);
            if (hbitmap == HBITMAP.NULL)
            {
                int lastWin32Error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error($"{nameof(TerraFX.Interop.Windows.Windows.CreateDIBSection)} returned {nameof(HBITMAP.NULL)}", lastWin32Error);
            }

            // The stride is width*4; the checked cast throws instead of wrapping on overflow.
            temp.CopyPixels(pBits, size.Width * 4, checked((uint)(size.Width * size.Height * 4)), null);

            *this.pdwAlpha = (uint)WTS_ALPHATYPE.WTSAT_ARGB;
            *this.phbmp = (nint)hbitmap;
            this.resultWasSet = true;

            // The caller now owns the bitmap; clearing the local keeps the finally block from
            // deleting it.
            hbitmap = HBITMAP.NULL;
        }
        finally
        {
            if (hbitmap != HBITMAP.NULL)
            {
                TerraFX.Interop.Windows.Windows.DeleteObject((HGDIOBJ)hbitmap);
            }
        }
    }
}
