// Stand-in for the TerraFX.Interop.Windows package, written by hand: the class ids of the Windows
// Animation (UI Animation) objects (CLSID_UIAnimationManager, CLSID_UIAnimationTimer,
// CLSID_UIAnimationTransitionFactory, CLSID_UIAnimationTransitionLibrary, UIAnimation.h), class ids
// rather than interfaces, which the generator (gen/gen.py) does not emit. Values from the Windows
// SDK headers.
#pragma warning disable CS1591

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

public static unsafe partial class CLSID
{
    /// <summary>{4C1FC63A-695C-47E8-A339-1A194BE3D0B8}</summary>
    public static ref readonly Guid CLSID_UIAnimationManager
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ReadOnlySpan<byte> data = [0x3A, 0xC6, 0x1F, 0x4C, 0x5C, 0x69, 0xE8, 0x47, 0xA3, 0x39, 0x1A, 0x19, 0x4B, 0xE3, 0xD0, 0xB8];
            return ref Unsafe.As<byte, Guid>(ref MemoryMarshal.GetReference(data));
        }
    }

    /// <summary>{BFCD4A0C-06B6-4384-B768-0DAA792C380E}</summary>
    public static ref readonly Guid CLSID_UIAnimationTimer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ReadOnlySpan<byte> data = [0x0C, 0x4A, 0xCD, 0xBF, 0xB6, 0x06, 0x84, 0x43, 0xB7, 0x68, 0x0D, 0xAA, 0x79, 0x2C, 0x38, 0x0E];
            return ref Unsafe.As<byte, Guid>(ref MemoryMarshal.GetReference(data));
        }
    }

    /// <summary>{8A9B1CDD-FCD7-419C-8B44-42FD17DB1887}</summary>
    public static ref readonly Guid CLSID_UIAnimationTransitionFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ReadOnlySpan<byte> data = [0xDD, 0x1C, 0x9B, 0x8A, 0xD7, 0xFC, 0x9C, 0x41, 0x8B, 0x44, 0x42, 0xFD, 0x17, 0xDB, 0x18, 0x87];
            return ref Unsafe.As<byte, Guid>(ref MemoryMarshal.GetReference(data));
        }
    }

    /// <summary>{1D6322AD-AA85-4EF5-A828-86D71067D145}</summary>
    public static ref readonly Guid CLSID_UIAnimationTransitionLibrary
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ReadOnlySpan<byte> data = [0xAD, 0x22, 0x63, 0x1D, 0x85, 0xAA, 0xF5, 0x4E, 0xA8, 0x28, 0x86, 0xD7, 0x10, 0x67, 0xD1, 0x45];
            return ref Unsafe.As<byte, Guid>(ref MemoryMarshal.GetReference(data));
        }
    }
}
