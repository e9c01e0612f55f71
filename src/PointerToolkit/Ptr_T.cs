using System;
using System.Runtime.CompilerServices;

namespace PointerToolkit;

/// <summary>
/// A T* wrapped as a value, so that it can be a type argument or a tuple element; it converts implicitly to and from T*.
/// </summary>
public readonly unsafe struct Ptr<T> : IEquatable<Ptr<T>>, IComparable<Ptr<T>>, IFormattable
    where T : unmanaged
{
    /// <summary>
    /// The only field, so the struct has the size and layout of a T*.
    /// </summary>
    private readonly T* p;

    private Ptr(T* p)
    {
        this.p = p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public T* Get() => p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(Ptr<T> other) => ((nint)p).CompareTo((nint)other.p);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? other) => other is Ptr<T> ptr && (nint)p == (nint)ptr.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Ptr<T> other) => (nint)p == (nint)other.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => ((nint)p).GetHashCode();

    public override string ToString() => ((nuint)p).ToString(sizeof(nint) != 4 ? "X16" : "X8");

    public string ToString(string? format, IFormatProvider? formatProvider)
        => ((nuint)p).ToString(format, formatProvider);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr<T>(T* p) => new(p);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(Ptr<T> ptr) => ptr.p;

    /// <summary>
    /// Giving the address a type is explicit; dropping it is implicit.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Ptr<T>(void* p) => new((T*)p);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(Ptr<T> ptr) => ptr.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(Ptr<T> ptr) => ptr.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Ptr<T> ptr1, Ptr<T> ptr2) => (nint)ptr1.p == (nint)ptr2.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Ptr<T> ptr1, Ptr<T> ptr2) => (nint)ptr1.p != (nint)ptr2.p;
}
