/*
 * Null test and ownership transfer for ComPtr<T>.
 */
using PaintDotNet.Diagnostics;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal static class ComPtrExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe bool IsValid<T>(this ComPtr<T> ptr)
        where T : unmanaged, IUnknown.Interface
    {
        return ptr.Get() != null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ComPtr<T> Move<T>(this in ComPtr<T> ptr)
        where T : unmanaged, IUnknown.Interface
    {
        ComPtr<T> newPtr = default;
        // Unsafe.AsRef lifts the in-readonly, so the caller's ComPtr is swapped with the empty
        // one. The caller's ComPtr becomes null and the result holds the pointer, with no AddRef
        // or Release.
        Unsafe.AsRef(ptr).Swap(ref newPtr);
        return newPtr;
    }
}
