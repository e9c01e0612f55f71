// Stand-in for the TerraFX.Interop.DirectX package, written by hand: the static __uuidof() of the
// DirectComposition interfaces whose wrappers ask for it (dcomp.h: IDCompositionDevice,
// IDCompositionAnimation, IDCompositionAffineTransform2DEffect), the address of the IID that
// INativeGuid already gives.
#pragma warning disable CS1591

using System;
using System.Runtime.CompilerServices;
using static TerraFX.Interop.Windows.IID;

namespace TerraFX.Interop.DirectX;

public unsafe partial struct IDCompositionDevice
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Guid* __uuidof() => (Guid*)Unsafe.AsPointer(ref Unsafe.AsRef(in IID_IDCompositionDevice));
}

public unsafe partial struct IDCompositionAnimation
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Guid* __uuidof() => (Guid*)Unsafe.AsPointer(ref Unsafe.AsRef(in IID_IDCompositionAnimation));
}

public unsafe partial struct IDCompositionAffineTransform2DEffect
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Guid* __uuidof() => (Guid*)Unsafe.AsPointer(ref Unsafe.AsRef(in IID_IDCompositionAffineTransform2DEffect));
}
