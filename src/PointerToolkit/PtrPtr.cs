/*
 * Wraps a void** as a value type with the comparison, hashing, formatting and conversion surface
 * of Ptr, plus arithmetic that moves the address in whole pointer-sized slots. Only void**
 * converts in implicitly. Conversions out to void*, void**, nint and nuint are implicit, and all
 * others need a cast. Addition and subtraction accept signed and unsigned 32-bit, 64-bit and
 * native counts, each scaled by sizeof(void*), and subtracting two PtrPtrs yields a slot count.
 */
using System;
using System.Runtime.CompilerServices;

namespace PointerToolkit;

public readonly unsafe struct PtrPtr : IEquatable<PtrPtr>, IComparable<PtrPtr>, IFormattable
{
    private readonly void** p;

    private PtrPtr(void** p)
    {
        this.p = p;
    }

    /// <summary>
    /// Compares as signed nint, unlike the unsigned relational operators, so the two can disagree
    /// for addresses with the top bit set.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(PtrPtr other) => ((nint)p).CompareTo((nint)other);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? other) => other is PtrPtr ptr && (nint)p == (nint)ptr.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(PtrPtr other) => (nint)p == (nint)other.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void** Get() => p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => ((nint)p).GetHashCode();
    /// <summary>
    /// Gives 16 hex digits on a 64-bit process and 8 on 32-bit.
    /// </summary>
    public override string ToString() => ((nuint)p).ToString(sizeof(nint) != 4 ? "X16" : "X8");

    public string ToString(string? format, IFormatProvider? formatProvider)
        => ((nuint)p).ToString(format, formatProvider);

    /// <summary>
    /// Reinterprets the parameter's bytes as a PtrPtr, which depends on the struct being one
    /// pointer field.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr(void* p) => *(PtrPtr*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator PtrPtr(void** p) => *(PtrPtr*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr(void*** p) => *(PtrPtr*)&p;

    /// <summary>
    /// Copies the Ptr's bits unchanged; Ptr likewise holds a single pointer field.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr(Ptr ptr) => Unsafe.As<Ptr, PtrPtr>(ref ptr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr(PtrPtrPtr ptr) => Unsafe.As<PtrPtrPtr, PtrPtr>(ref ptr);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr(nint intPtr) => Unsafe.As<nint, PtrPtr>(ref intPtr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator nint(PtrPtr ptr) => Unsafe.As<PtrPtr, nint>(ref ptr);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr(nuint intPtr) => Unsafe.As<nuint, PtrPtr>(ref intPtr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator nuint(PtrPtr ptr) => Unsafe.As<PtrPtr, nuint>(ref ptr);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(PtrPtr ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void**(PtrPtr ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator void***(PtrPtr ptr) => (void***)ptr.p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(PtrPtr ptr1, PtrPtr ptr2) => (nint)ptr1.p == (nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(PtrPtr ptr1, PtrPtr ptr2) => (nint)ptr1.p != (nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(PtrPtr ptr1, PtrPtr ptr2) => (nuint)(nint)ptr1.p > (nuint)(nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(PtrPtr ptr1, PtrPtr ptr2) => (nuint)(nint)ptr1.p < (nuint)(nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(PtrPtr ptr1, PtrPtr ptr2) => (nuint)(nint)ptr1.p >= (nuint)(nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(PtrPtr ptr1, PtrPtr ptr2) => (nuint)(nint)ptr1.p <= (nuint)(nint)ptr2.p;


    /// <summary>
    /// Built-in pointer arithmetic scales count by sizeof(void*): 0x1000 + 3 gives 0x1018 on a
    /// 64-bit process and 0x100C on 32-bit. The void** result converts implicitly to PtrPtr.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(PtrPtr ptr, int count) => ptr.p + count;
    /// <summary>
    /// Computes count times the slot size in nint before adding, which gives the same address as
    /// the pointer-first overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(int count, PtrPtr ptr) => (void**)(count * (nint)sizeof(void*) + (nint)ptr.p);
    /// <summary>
    /// Computes the product in long and narrows it to nint, which on a 32-bit process keeps only
    /// the low 32 bits in an unchecked context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(PtrPtr ptr, long count) => (void**)((nint)ptr.p + (nint)(count * sizeof(void*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(long count, PtrPtr ptr) => (void**)((nint)(count * sizeof(void*)) + (nint)ptr.p);
    /// <summary>
    /// Widens count to long, so the sum becomes a long, which is then converted straight to void**.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(PtrPtr ptr, nint count) => (void**)((nint)ptr.p + ((long)count * sizeof(void*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(nint count, PtrPtr ptr) => (void**)(((long)count * sizeof(void*)) + (nint)ptr.p);
    /// <summary>
    /// A uint times an int promotes to long, so the count is never negative and the offset never
    /// moves backward.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(PtrPtr ptr, uint count) => (void**)((nint)ptr.p + (count * sizeof(void*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(uint count, PtrPtr ptr) => (void**)((count * sizeof(void*)) + (nint)ptr.p);
    /// <summary>
    /// Casts count to long first, so values above long.MaxValue turn negative. On 64-bit in an
    /// unchecked context, ulong.MaxValue becomes -1, the offset -8 wraps as nuint, and the result
    /// is one slot lower.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(PtrPtr ptr, ulong count) => (void**)((nuint)(nint)ptr.p + (nuint)((long)count * sizeof(void*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(ulong count, PtrPtr ptr) => (void**)((nuint)((long)count * sizeof(void*)) + (nuint)(nint)ptr.p);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(PtrPtr ptr, nuint count) => (void**)((nuint)(nint)ptr.p + (nuint)((long)count * sizeof(void*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator +(nuint count, PtrPtr ptr) => (void**)((nuint)((long)count * sizeof(void*)) + (nuint)(nint)ptr.p);


    /// <summary>
    /// Uses built-in subtraction, scaled by sizeof(void*) like the matching addition.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator -(PtrPtr ptr, int count) => ptr.p - count;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator -(PtrPtr ptr, long count) => (void**)((nint)ptr.p - (nint)(count * sizeof(void*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator -(PtrPtr ptr, nint count) => (void**)((nint)ptr.p - ((long)count * sizeof(void*)));
    /// <summary>
    /// The uint product promotes to long, so count never moves the address forward.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator -(PtrPtr ptr, uint count) => (void**)((nint)ptr.p - (count * sizeof(void*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator -(PtrPtr ptr, ulong count) => (void**)((nuint)(nint)ptr.p - (nuint)((long)count * sizeof(void*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PtrPtr operator -(PtrPtr ptr, nuint count) => (void**)((nuint)(nint)ptr.p - (nuint)((long)count * sizeof(void*)));

    /// <summary>
    /// C# pointer subtraction divides the byte difference by sizeof(void*), so 0x1018 - 0x1000 on a
    /// 64-bit process is 3. A difference that is not a whole number of slots is truncated toward
    /// zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long operator -(PtrPtr ptr1, PtrPtr ptr2) => ptr1.p - ptr2.p;
}
