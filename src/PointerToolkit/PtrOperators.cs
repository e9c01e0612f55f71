/*
 * Provides overloaded __ptr helpers that wrap a raw void or T pointer of one to three levels in
 * the matching wrapper struct, so callers need not name the type.
 */
using System.Runtime.CompilerServices;

namespace PointerToolkit;

public static unsafe class PtrOperators
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Ptr __ptr(void* p) => *(Ptr*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr __ptr(void** p) => *(PtrPtr*)&p;
    /// <summary>
    /// Goes through PtrPtrPtr's explicit conversion from void*** instead of reinterpreting bytes
    /// like the two overloads above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtrPtr __ptr(void*** p) => (PtrPtrPtr)p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Ptr<T> __ptr<T>(T* p) where T : unmanaged => (Ptr<T>)p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr<T> __ptr<T>(T** p) where T : unmanaged => (PtrPtr<T>)p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtrPtr<T> __ptr<T>(T*** p) where T : unmanaged => (PtrPtrPtr<T>)p;
}
