// Stand-in for the TerraFX.Interop.DirectX package, written by hand: the static __uuidof() of the
// DirectComposition interfaces whose wrappers ask for it (dcomp.h: IDCompositionDevice,
// IDCompositionAnimation, IDCompositionAffineTransform2DEffect), the address of the IID that
// INativeGuid already gives; and DCompositionBoostCompositorClock (dcomp.h, Windows 11), which the
// generator emits only where a file calls it.
#pragma warning disable CS1591

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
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

public static unsafe partial class DirectX
{
    /// <summary>DCompositionBoostCompositorClock, from dcomp (dcomp.h).</summary>
    [DllImport("dcomp", ExactSpelling = true)]
    public static extern HRESULT DCompositionBoostCompositorClock(BOOL enable);
}
