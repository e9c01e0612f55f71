// Stand-in for the TerraFX.Interop.Windows package, written by hand: the shell names that the
// generator (gen/gen.py) does not emit. SHGetFolderPathW is declared in shlobj_core.h behind the
// SHFOLDERAPI macro, which gen/parse.py does not read, and the coclass ShellLink (CLSID_ShellLink,
// shlguid.h) is a class id, not an interface. Values from the Windows SDK headers.
#pragma warning disable CS1591

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

/// <summary>The shell's link object (a .lnk file), created with CoCreateInstance.</summary>
[Guid("00021401-0000-0000-C000-000000000046")]
public unsafe partial struct ShellLink : INativeGuid
{
    static Guid* INativeGuid.NativeGuid => (Guid*)Unsafe.AsPointer(ref Unsafe.AsRef(in CLSID.CLSID_ShellLink));
}

public static unsafe partial class CLSID
{
    public static ref readonly Guid CLSID_ShellLink
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ReadOnlySpan<byte> data = [0x01, 0x14, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46];
            return ref Unsafe.As<byte, Guid>(ref MemoryMarshal.GetReference(data));
        }
    }
}

public static unsafe partial class Windows
{
    /// <summary>SHGetFolderPathW, from shell32 (shlobj_core.h).</summary>
    [DllImport("shell32", ExactSpelling = true)]
    public static extern HRESULT SHGetFolderPathW(HWND hwnd, int csidl, HANDLE hToken, uint dwFlags, char* pszPath);
}
