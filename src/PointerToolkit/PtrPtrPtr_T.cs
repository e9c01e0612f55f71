/*
 * Wraps a T*** as a value that converts implicitly to and from T***, and implicitly to void* and
 * Ptr, while a void* needs an explicit cast to come in. Equality, hashing and ordering all work on
 * the address read as an nint. It has no arithmetic or relational operators.
 */
using System;
using System.Runtime.CompilerServices;

namespace PointerToolkit;

/// <summary>
/// A T*** wrapped as a value; it converts implicitly to and from T***.
/// </summary>
public readonly unsafe struct PtrPtrPtr<T> : IEquatable<PtrPtrPtr<T>>, IComparable<PtrPtrPtr<T>>, IFormattable
    where T : unmanaged
{
    /// <summary>
    /// The only field, so the struct has the size and layout of a T***.
    /// </summary>
    private readonly T*** p;

    /// <summary>
    /// The constructor is private, so values come in only through the conversion operators.
    /// </summary>
    private PtrPtrPtr(T*** p)
    {
        this.p = p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public T*** Get() => p;

    /// <summary>
    /// Signed ordering: on 64-bit an address at or above 0x8000000000000000 is negative as an nint,
    /// so it sorts before 0x1000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(PtrPtrPtr<T> other) => ((nint)p).CompareTo((nint)other.p);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? other) => other is PtrPtrPtr<T> ptr && (nint)p == (nint)ptr.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(PtrPtrPtr<T> other) => (nint)p == (nint)other.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => ((nint)p).GetHashCode();

    /// <summary>
    /// Zero-padded to the pointer width: address 0x1F0 prints as 00000000000001F0 on 64-bit and as
    /// 000001F0 on 32-bit.
    /// </summary>
    public override string ToString() => ((nuint)p).ToString(sizeof(nint) != 4 ? "X16" : "X8");

    /// <summary>
    /// Format and provider go straight to nuint, so a null format prints the address in decimal
    /// rather than hex.
    /// </summary>
    public string ToString(string? format, IFormatProvider? formatProvider)
        => ((nuint)p).ToString(format, formatProvider);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator PtrPtrPtr<T>(T*** p) => new(p);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T***(PtrPtrPtr<T> ptr) => ptr.p;

    /// <summary>
    /// Giving the address a type is explicit; dropping it is implicit.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtrPtr<T>(void* p) => new((T***)p);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(PtrPtrPtr<T> ptr) => ptr.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(PtrPtrPtr<T> ptr) => ptr.p;

    /// <summary>
    /// Compares addresses only, matching Equals and GetHashCode.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(PtrPtrPtr<T> ptr1, PtrPtrPtr<T> ptr2) => (nint)ptr1.p == (nint)ptr2.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(PtrPtrPtr<T> ptr1, PtrPtrPtr<T> ptr2) => (nint)ptr1.p != (nint)ptr2.p;
}
