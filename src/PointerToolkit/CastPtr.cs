/*
 * Wraps one T* in a stack-only struct so a single value can be handed to code expecting T*, any of
 * eight other unmanaged pointer types, or void*, without explicit casts. A T* converts in
 * implicitly, and every outgoing conversion returns the same address retyped. Nothing in the
 * constraints relates the TBase types to T, so the caller decides which views make sense.
 */
using System.Runtime.CompilerServices;

namespace PointerToolkit;

/// <summary>
/// As a readonly ref struct, a CastPtr lives only on the stack and cannot be boxed, stored in a
/// field of a class, or captured by a lambda.
/// </summary>
public readonly unsafe ref struct CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8>
    where T : unmanaged
    where TBase1 : unmanaged
    where TBase2 : unmanaged
    where TBase3 : unmanaged
    where TBase4 : unmanaged
    where TBase5 : unmanaged
    where TBase6 : unmanaged
    where TBase7 : unmanaged
    where TBase8 : unmanaged
{
    /// <summary>
    /// This is the only field, so the struct has exactly the size and layout of one pointer, which
    /// the conversion from T* depends on.
    /// </summary>
    private readonly T* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CastPtr(T* p)
    {
        this.p = p;
    }

    /// <summary>
    /// Reads the bytes of the parameter p as a CastPtr instead of calling the constructor, which is
    /// correct only while the struct stays a single T* field.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8>(T* p)
        => *(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8>*)&p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase1*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => (TBase1*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase2*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => (TBase2*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase3*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => (TBase3*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase4*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => (TBase4*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase5*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => (TBase5*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase6*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => (TBase6*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase7*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => (TBase7*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase8*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => (TBase8*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8> ptr) => ptr.p;
}
