/*
 * Owns an HICON and destroys it with DestroyIcon when released. An icon can be created from an
 * ICONINFO through CreateIconIndirect. GetIconInfo returns the icon's ICONINFO wrapped as a
 * SafeICONINFO, and the caller then owns its bitmaps and must dispose them.
 */
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using System.Runtime.InteropServices;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed class SafeIconHandle
    : SafeHandleZeroOrMinusOneIsInvalid<HICON>
{
    public static unsafe SafeIconHandle CreateIconIndirect(in SafeICONINFO iconInfo)
    {
        SafeIconHandle iconHandle;

        // The struct is pinned so its address can be passed as the ICONINFO pointer the API
        // expects.
        fixed (SafeICONINFO* iconInfoPtr = &iconInfo)
        {
            HICON hIcon = Windows.CreateIconIndirect((ICONINFO*)iconInfoPtr);

            if (hIcon == HICON.NULL)
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error($"{nameof(Windows.CreateIconIndirect)}() returned {nameof(HICON.NULL)}", error);
            }

            iconHandle = new SafeIconHandle((nint)hIcon, ownsHandle: true);
        }

        return iconHandle;
    }

    public SafeIconHandle()
        : base(true)
    {
    }

    public SafeIconHandle(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    public SafeIconHandle(nint handle, bool ownsHandle)
        : base(ownsHandle)
    {
        this.SetHandle(handle);
    }

    protected override bool ReleaseHandle()
    {
        return Windows.DestroyIcon(this.handle);
    }

    public unsafe SafeICONINFO GetIconInfo()
    {
        ICONINFO iconInfo = default;

        using (var rh = this.UseHandleT())
        {
            if (Windows.GetIconInfo(rh.Value, &iconInfo) == FALSE)
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error($"{nameof(Windows.GetIconInfo)}() returned FALSE", error);
            }

            // The BitCast is valid because SafeICONINFO's only field is an ICONINFO, so the two
            // layouts are identical.
            return Unsafe.BitCast<ICONINFO, SafeICONINFO>(iconInfo);
        }
    }
}
