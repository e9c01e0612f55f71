/*
 * Owns an HCURSOR and destroys it with DestroyCursor when released. To build a cursor from a
 * Bitmap, GDI+ makes an icon from it; that icon's ICONINFO is copied, marked as a cursor with the
 * given hotspot, and passed to CreateIconIndirect. The temporary icon and the copied mask and
 * color bitmaps are freed afterwards.
 */
using PaintDotNet.Interop;
using System.Drawing;
using TerraFX.Interop.Windows;
using System.Runtime.InteropServices;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed class SafeCursorHandle
    : SafeHandleZeroOrMinusOneIsInvalid<HCURSOR>
{
    public static unsafe SafeCursorHandle CreateCursorIndirect(in SafeICONINFO iconInfo)
    {
        SafeCursorHandle cursorHandle;

        fixed (SafeICONINFO* iconInfoPtr = &iconInfo)
        {
            HICON hIcon = Windows.CreateIconIndirect((ICONINFO*)iconInfoPtr);

            if (hIcon == HICON.NULL)
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error($"{nameof(Windows.CreateIconIndirect)}() returned {nameof(HICON.NULL)}", error);
            }

            cursorHandle = new((nint)hIcon, ownsHandle: true);
        }

        return cursorHandle;
    }

    private static SafeCursorHandle CreateCursorIndirect(SafeIconHandle hIcon, int xHotSpot, int yHotSpot)
    {
        // GetIconInfo returns copies of the icon's bitmaps, and the finally deletes them even if
        // creation throws; CreateIconIndirect makes its own copies, so deleting these is fine.
        SafeICONINFO iconInfo = hIcon.GetIconInfo();
        try
        {
            // FALSE marks the result as a cursor, so the hotspot fields are used rather than a
            // centered hotspot.
            iconInfo.value.fIcon = FALSE;
            iconInfo.value.xHotspot = (uint)xHotSpot;
            iconInfo.value.yHotspot = (uint)yHotSpot;
            return CreateCursorIndirect(in iconInfo);
        }
        finally
        {
            iconInfo.Dispose();
        }
    }

    public static SafeCursorHandle CreateCursorIndirect(Bitmap bitmap, int xHotSpot, int yHotSpot)
    {
        using SafeIconHandle iconHandle = new(bitmap.GetHicon(), true);
        return CreateCursorIndirect(iconHandle, xHotSpot, yHotSpot);
    }

    public SafeCursorHandle()
        : base(true)
    {
    }

    public SafeCursorHandle(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    public SafeCursorHandle(nint handle, bool ownsHandle)
        : base(ownsHandle)
    {
        this.SetHandle(handle);
    }

    protected override bool ReleaseHandle()
    {
        return Windows.DestroyCursor(this.handle);
    }
}
