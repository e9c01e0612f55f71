/*
 * Performs atomic compare-and-swap and swap on pointer-typed storage, for void and unmanaged T at
 * one to three levels of indirection. Each overload turns the ref to the pointer into a ref nint
 * through UnsafePtr.As and calls the matching Interlocked nint method. It then casts the nint
 * result back to the caller's pointer type. The pointer arguments are passed as nint, so the
 * atomic step works on a plain native-sized integer.
 */
using System.Runtime.CompilerServices;
using System.Threading;

namespace PointerToolkit;

public static unsafe class InterlockedPtr
{
    /// <summary>
    /// Returns the value held before the call. If location1 held A and comparand is A, it now holds
    /// value and A comes back. If it held C, it stays C and C comes back, so success means the
    /// result equals comparand.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void* CompareExchange(ref void* location1, void* value, void* comparand)
        => (void*)Interlocked.CompareExchange(ref UnsafePtr.As<nint>(ref location1), (nint)value, (nint)comparand);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void** CompareExchange(ref void** location1, void** value, void** comparand)
        => (void**)Interlocked.CompareExchange(ref UnsafePtr.As<nint>(ref location1), (nint)value, (nint)comparand);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void*** CompareExchange(ref void*** location1, void*** value, void*** comparand)
        => (void***)Interlocked.CompareExchange(ref UnsafePtr.As<nint>(ref location1), (nint)value, (nint)comparand);

    /// <summary>
    /// Same as the void* form, but uses the generic UnsafePtr.As&lt;T, nint&gt; overload to get the
    /// ref nint.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T* CompareExchange<T>(ref T* location1, T* value, T* comparand) where T : unmanaged
        => (T*)Interlocked.CompareExchange(ref UnsafePtr.As<T, nint>(ref location1), (nint)value, (nint)comparand);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T** CompareExchange<T>(ref T** location1, T** value, T** comparand) where T : unmanaged
        => (T**)Interlocked.CompareExchange(ref UnsafePtr.As<T, nint>(ref location1), (nint)value, (nint)comparand);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T*** CompareExchange<T>(ref T*** location1, T*** value, T*** comparand) where T : unmanaged
        => (T***)Interlocked.CompareExchange(ref UnsafePtr.As<T, nint>(ref location1), (nint)value, (nint)comparand);

    /// <summary>
    /// Stores value unconditionally and atomically, and returns what location1 held just before.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void* Exchange(ref void* location1, void* value)
        => (void*)Interlocked.Exchange(ref UnsafePtr.As<nint>(ref location1), (nint)value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void** Exchange(ref void** location1, void** value)
        => (void**)Interlocked.Exchange(ref UnsafePtr.As<nint>(ref location1), (nint)value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void*** Exchange(ref void*** location1, void*** value)
        => (void***)Interlocked.Exchange(ref UnsafePtr.As<nint>(ref location1), (nint)value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T* Exchange<T>(ref T* location1, T* value) where T : unmanaged
        => (T*)Interlocked.Exchange(ref UnsafePtr.As<T, nint>(ref location1), (nint)value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T** Exchange<T>(ref T** location1, T** value) where T : unmanaged
        => (T**)Interlocked.Exchange(ref UnsafePtr.As<T, nint>(ref location1), (nint)value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T*** Exchange<T>(ref T*** location1, T*** value) where T : unmanaged
        => (T***)Interlocked.Exchange(ref UnsafePtr.As<T, nint>(ref location1), (nint)value);
}
