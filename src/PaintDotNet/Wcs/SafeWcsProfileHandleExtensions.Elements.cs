using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Wcs;

using Windows = TerraFX.Interop.Windows.Windows;

internal static partial class SafeWcsProfileHandleExtensions
{
    /// <summary>
    /// Returns a copy of the whole element (tag type signature included). The first call, with no
    /// buffer, asks for the size; the second fills the buffer. Failure throws with the thread's
    /// last Win32 error.
    /// </summary>
    public static unsafe byte[] GetColorProfileElement(this SafeWcsProfileHandle handle, IccElementTag tag)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        uint size = 0;
        BOOL isReference = false;

        if (!Windows.GetColorProfileElement(hProfile, (uint)tag, 0, &size, null, &isReference) && size == 0)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error(nameof(Windows.GetColorProfileElement), error);
        }

        var data = new byte[checked((int)size)];
        fixed (byte* pData = data)
        {
            if (!Windows.GetColorProfileElement(hProfile, (uint)tag, 0, &size, pData, &isReference))
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error(nameof(Windows.GetColorProfileElement), error);
            }
        }

        return data;
    }

    /// <summary>
    /// Returns false when there is no open handle, the tag is absent, or the native calls fail; a
    /// missing mscms library or a critical exception still propagates.
    /// </summary>
    public static bool TryGetColorProfileElement(
        this SafeWcsProfileHandle? handle,
        IccElementTag tag,
        [NotNullWhen(true)] out byte[]? data)
    {
        data = null;
        if (handle is null || handle.IsInvalid || handle.IsClosed)
        {
            return false;
        }

        try
        {
            if (!handle.IsColorProfileTagPresent(tag))
            {
                return false;
            }

            data = handle.GetColorProfileElement(tag);
            return true;
        }
        catch (Exception ex) when (ex is not DllNotFoundException && !ex.IsCriticalException())
        {
            data = null;
            return false;
        }
    }
}
