using PaintDotNet.Interop;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Wcs;

using Windows = TerraFX.Interop.Windows.Windows;

internal static partial class SafeWcsProfileHandleExtensions
{
    /// <summary>
    /// Returns a copy of the whole profile (header, tag table and tags) that the handle holds,
    /// e.g. the ICC profile that WcsCreateIccProfile made. The first call, with no buffer, asks
    /// for the size; the second fills the buffer. Failure throws with the thread's last Win32
    /// error.
    /// </summary>
    public static unsafe byte[] GetColorProfileBytes(this SafeWcsProfileHandle handle)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        uint size = 0;

        if (!Windows.GetColorProfileFromHandle(hProfile, null, &size) && size == 0)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error(nameof(Windows.GetColorProfileFromHandle), error);
        }

        var data = new byte[checked((int)size)];
        fixed (byte* pData = data)
        {
            if (!Windows.GetColorProfileFromHandle(hProfile, pData, &size))
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error(nameof(Windows.GetColorProfileFromHandle), error);
            }
        }

        return data;
    }
}
