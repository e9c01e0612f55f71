// Stand-in for the TerraFX.Interop.Windows package, written by hand: the colour-management (mscms,
// icm.h) names that the generator (gen/gen.py) does not emit. Values from the Windows SDK headers
// (icm.h, winnt.h, fileapi.h).
#pragma warning disable CS1591

using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

/// <summary>The <c>PROFILE</c> struct (icm.h): where a profile to open lies (a file or a memory buffer).</summary>
public unsafe partial struct PROFILE
{
    public uint dwType;

    public void* pProfileData;

    public uint cbDataSize;
}

public static unsafe partial class Windows
{
    /// <summary>PROFILE.dwType: pProfileData is a file name.</summary>
    public const uint PROFILE_FILENAME = 1;

    /// <summary>PROFILE.dwType: pProfileData points to the profile's bytes.</summary>
    public const uint PROFILE_MEMBUFFER = 2;

    public const uint PROFILE_READ = 1;

    public const uint PROFILE_READWRITE = 2;

    public const uint FILE_SHARE_READ = 0x00000001;

    public const uint OPEN_EXISTING = 3;

    /// <summary>OpenColorProfileW, from mscms (icm.h).</summary>
    [DllImport("mscms", ExactSpelling = true, SetLastError = true)]
    public static extern HPROFILE OpenColorProfileW(PROFILE* pProfile, uint dwDesiredAccess, uint dwShareMode, uint dwCreationMode);

    /// <summary>CloseColorProfile, from mscms (icm.h).</summary>
    [DllImport("mscms", ExactSpelling = true)]
    public static extern BOOL CloseColorProfile(HPROFILE hProfile);

    /// <summary>WcsCreateIccProfile, from mscms (icm.h).</summary>
    [DllImport("mscms", ExactSpelling = true, SetLastError = true)]
    public static extern HPROFILE WcsCreateIccProfile(HPROFILE hWcsProfile, uint dwOptions);

    /// <summary>GetColorProfileElement, from mscms (icm.h).</summary>
    [DllImport("mscms", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL GetColorProfileElement(HPROFILE hProfile, uint tag, uint dwOffset, uint* pcbElement, void* pElement, BOOL* pbReference);

    /// <summary>GetColorProfileFromHandle, from mscms (icm.h).</summary>
    [DllImport("mscms", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL GetColorProfileFromHandle(HPROFILE hProfile, byte* pProfile, uint* pcbProfile);
}
