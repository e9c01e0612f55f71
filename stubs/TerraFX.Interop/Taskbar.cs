// Stand-in for the TerraFX.Interop.Windows package, written by hand: the coclass TaskbarList
// (CLSID_TaskbarList, shobjidl_core.h), a class id, not an interface, which the generator
// (gen/gen.py) does not emit. Value from the Windows SDK headers.
#pragma warning disable CS1591

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

/// <summary>The shell's taskbar button list, created with CoCreateInstance.</summary>
[Guid("56FDF344-FD6D-11D0-958A-006097C9A090")]
public unsafe partial struct TaskbarList : INativeGuid
{
    static Guid* INativeGuid.NativeGuid => (Guid*)Unsafe.AsPointer(ref Unsafe.AsRef(in CLSID.CLSID_TaskbarList));
}

public static unsafe partial class CLSID
{
    public static ref readonly Guid CLSID_TaskbarList
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ReadOnlySpan<byte> data = [0x44, 0xF3, 0xFD, 0x56, 0x6D, 0xFD, 0xD0, 0x11, 0x95, 0x8A, 0x00, 0x60, 0x97, 0xC9, 0xA0, 0x90];
            return ref Unsafe.As<byte, Guid>(ref MemoryMarshal.GetReference(data));
        }
    }
}
