using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Wcs;

using Windows = TerraFX.Interop.Windows.Windows;

/// <summary>
/// Owns an HPROFILE; a zero handle is invalid and never released.
/// </summary>
internal sealed unsafe class SafeWcsProfileHandle
    : SafeHandleZeroIsInvalid<HPROFILE>
{
    public SafeWcsProfileHandle()
        : base(ownsHandle: true)
    {
    }

    public SafeWcsProfileHandle(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    /// <summary>
    /// With ownsHandle true, disposal calls CloseColorProfile on this handle.
    /// </summary>
    public SafeWcsProfileHandle(HPROFILE hProfile, bool ownsHandle)
        : base(ownsHandle)
    {
        SetHandle(hProfile);
    }

    /// <summary>
    /// Opens a profile, read only, from its bytes (a memory buffer, which mscms copies, so the
    /// bytes need stay pinned only for the call). A NULL result throws a Win32Exception with the
    /// thread's last Win32 error.
    /// </summary>
    public static SafeWcsProfileHandle Open(ReadOnlySpan<byte> profileBytes)
    {
        HPROFILE hProfile;
        fixed (byte* pProfileBytes = profileBytes)
        {
            PROFILE profile = default;
            profile.dwType = Windows.PROFILE_MEMBUFFER;
            profile.pProfileData = pProfileBytes;
            profile.cbDataSize = checked((uint)profileBytes.Length);

            hProfile = Windows.OpenColorProfileW(&profile, Windows.PROFILE_READ, Windows.FILE_SHARE_READ, Windows.OPEN_EXISTING);
        }

        if (hProfile == HPROFILE.NULL)
        {
            int error = Marshal.GetLastSystemError();
            throw new Win32Exception(error, $"{nameof(Windows.OpenColorProfileW)} ({error})");
        }

        return new SafeWcsProfileHandle(hProfile, true);
    }

    /// <summary>
    /// Returning false reports a failed release to SafeHandle.
    /// </summary>
    protected override bool ReleaseHandle()
    {
        return Windows.CloseColorProfile(handle);
    }
}
