/*
 * Wraps a single void* as a value type that can be compared, hashed, sorted and formatted as hex.
 * It converts implicitly to and from raw pointers, nint, nuint and the other wrapper types. Every
 * conversion copies or reinterprets the same address bits, relying on the struct holding one
 * pointer-sized field. Equality and hashing use the address alone.
 */
using System;
using System.Runtime.CompilerServices;

namespace PointerToolkit;

public readonly unsafe struct Ptr : IEquatable<Ptr>, IComparable<Ptr>, IFormattable
{
    private readonly void* p;

    private Ptr(void* p)
    {
        this.p = p;
    }

    /// <summary>
    /// Orders as signed nint, while the relational operators below compare as nuint. On a 64-bit
    /// process an address such as 0xFFFF800000000000 is negative here and sorts before 0x1000, yet
    /// &gt; reports it as greater.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(Ptr other) => ((nint)p).CompareTo((nint)other);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? other) => other is Ptr ptr && (nint)p == (nint)ptr.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Ptr other) => (nint)p == (nint)other.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void* Get() => p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => ((nint)p).GetHashCode();

    /// <summary>
    /// Gives zero-padded uppercase hex sized to the process: 16 digits on 64-bit and 8 on 32-bit,
    /// so 0x1A0 prints as 00000000000001A0 or 000001A0.
    /// </summary>
    public override string ToString() => ((nuint)p).ToString(sizeof(nint) != 4 ? "X16" : "X8");

    /// <summary>
    /// Hands format straight to nuint formatting, so a null format gives plain decimal rather than
    /// the padded hex of the parameterless overload.
    /// </summary>
    public string ToString(string? format, IFormatProvider? formatProvider)
        => ((nuint)p).ToString(format, formatProvider);

    /// <summary>
    /// Reinterprets the parameter's bytes as a Ptr instead of calling the private constructor; the
    /// void** and void*** overloads do the same.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(void* p) => *(Ptr*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(void** p) => *(Ptr*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(void*** p) => *(Ptr*)&p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(PtrPtr ptr) => Unsafe.As<PtrPtr, Ptr>(ref ptr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(PtrPtrPtr ptr) => Unsafe.As<PtrPtrPtr, Ptr>(ref ptr);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(nint intPtr) => Unsafe.As<nint, Ptr>(ref intPtr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator nint(Ptr ptr) => Unsafe.As<Ptr, nint>(ref ptr);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(nuint intPtr) => Unsafe.As<nuint, Ptr>(ref intPtr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator nuint(Ptr ptr) => Unsafe.As<Ptr, nuint>(ref ptr);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(Ptr ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator void**(Ptr ptr) => (void**)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator void***(Ptr ptr) => (void***)ptr.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Ptr ptr1, Ptr ptr2) => (nint)ptr1.p == (nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Ptr ptr1, Ptr ptr2) => (nint)ptr1.p != (nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(Ptr ptr1, Ptr ptr2) => (nuint)(nint)ptr1.p > (nuint)(nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(Ptr ptr1, Ptr ptr2) => (nuint)(nint)ptr1.p < (nuint)(nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(Ptr ptr1, Ptr ptr2) => (nuint)(nint)ptr1.p >= (nuint)(nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(Ptr ptr1, Ptr ptr2) => (nuint)(nint)ptr1.p <= (nuint)(nint)ptr2.p;
}
