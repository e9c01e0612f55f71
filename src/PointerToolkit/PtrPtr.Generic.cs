/*
 * Wraps a T** address in an immutable struct whose only state is that address. It lets the address
 * be compared, hashed, formatted, converted to and from other pointer forms and native integers,
 * and stepped by pointer-sized slots. No member reads memory through the stored address.
 * Conversions from and to wrapper types and native integers reuse the raw bits through Unsafe.As
 * rather than computing a value. Arithmetic scales every count by sizeof(T*), and subtracting two
 * wrappers returns a slot count rather than a byte count.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PointerToolkit;

[Alignment.SizeOrMax32]
[Padding.PtrExtern]
public readonly unsafe partial struct PtrPtr<
        [Pseudonym.T]
        [Constraint.IsUnmanaged]
        T
    >
    : IComparable<PtrPtr<T>>,
    IEquatable<PtrPtr<T>>,
    IFormattable
    where T : unmanaged
{
    /// <summary>
    /// The wrapped address. default(PtrPtr&lt;T&gt;) holds address 0, equals any other zero
    /// wrapper, and prints as all zeros.
    /// </summary>
    private readonly T** p;

    /// <summary>
    /// Stores the address as given, with no null or alignment check.
    /// </summary>
    private PtrPtr(T** p)
    {
        this.p = p;
    }

    #region Comparisons

    /// <summary>
    /// Orders by the address read as a signed nint. The argument reaches nint through the implicit
    /// conversion to nint declared with the operators.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(PtrPtr<T> other)
        => ((nint)p).CompareTo((nint)other);

    /// <summary>
    /// Only a boxed PtrPtr&lt;T&gt; with the same T can match. Null, a boxed nint or nuint, or a
    /// PtrPtr with another type argument yields false even at the same address.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object other)
        => other is PtrPtr<T> ptr ? (nint)p == (nint)ptr.p : false;
    /// <summary>
    /// Address equality, giving the same answer as the == operator and matching GetHashCode.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(PtrPtr<T> other)
        => (nint)p == (nint)other.p;

    #endregion

    /// <summary>
    /// Returns the raw address unchanged, the same value the implicit T** conversion gives.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public T** Get()
        => p;

    /// <summary>
    /// Hashes the address, so wrappers that are Equals always produce the same hash.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
        => ((nint)p).GetHashCode();

    /// <summary>
    /// Fixed-width uppercase hex with no prefix: 8 digits in a 32-bit process, 16 in a 64-bit one.
    /// For example, address 0x1A0 on 64-bit prints 00000000000001A0.
    /// </summary>
    public override string ToString()
        => ((nuint)p).ToString(sizeof(nint) == 4 ? "X8" : "X16");
    /// <summary>
    /// Hands format and provider straight to nuint formatting. "X" therefore gives unpadded hex,
    /// and a null format gives decimal.
    /// </summary>
    public string ToString(string format, IFormatProvider formatProvider)
        => ((nuint)p).ToString(format, formatProvider);
}

// Operators
public readonly unsafe partial struct PtrPtr<T>
    : IComparable<PtrPtr<T>>,
    IEquatable<PtrPtr<T>>,
    IFormattable
    where T : unmanaged
{
    #region Casts To

    /// <summary>
    /// The three depth conversions differ only in parameter type. Each passes its own parameter
    /// copy by reference to UnsafePtr.As, so the caller's variable is untouched. Only the T** form
    /// is implicit.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Group.P]
        [Priority.A]
        [Refactor.ByRef]
        [Span.xA]
        T* p
    )
         => UnsafePtr.As<T, PtrPtr<T>>(ref p);
    /// <summary>
    /// Implicit because T** is exactly the wrapped type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator PtrPtr<T>(
        [Group.P]
        [Priority.A]
        [Refactor.ByRef]
        [Span.xxA]
        T** p
    )
        => UnsafePtr.As<T, PtrPtr<T>>(ref p);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Group.P]
        [Priority.C]
        [Refactor.ByRef]
        [Span.xxxA]
        T*** p
    )
        => UnsafePtr.As<T, PtrPtr<T>>(ref p);

    /// <summary>
    /// The void forms use UnsafePtr.As with a single type argument. They are all explicit, since a
    /// void pointer names no element type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Group.VoidP]
        [Priority.B]
        [Refactor.ByRef]
        [Span.xA]
        void* p
    )
        => UnsafePtr.As<PtrPtr<T>>(ref p);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Group.VoidP]
        [Priority.D]
        [Refactor.ByRef]
        [Span.xxA]
        void** p
    )
        => UnsafePtr.As<PtrPtr<T>>(ref p);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Group.VoidP]
        [Priority.D]
        [Refactor.ByRef]
        [Span.xxxA]
        void*** p
    )
        => UnsafePtr.As<PtrPtr<T>>(ref p);

    /// <summary>
    /// Reinterprets the argument's bits as a PtrPtr&lt;T&gt; without any conversion. The resulting
    /// address is the leading pointer-sized bits of ptr.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Padding.PtrPtr]
        [Refactor.InPlace]
        [Span.A]
        Ptr<T> ptr
    )
        => Unsafe.As<Ptr<T>, PtrPtr<T>>(ref ptr);
    /// <summary>
    /// Same bit reinterpretation, so the numeric value is kept whatever indirection depth the
    /// source type names.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Padding.PtrPtr]
        [Refactor.InPlace]
        [Span.A]
        PtrPtrPtr<T> ptr
    )
        => Unsafe.As<PtrPtrPtr<T>, PtrPtr<T>>(ref ptr);
    /// <summary>
    /// Works like the generic Ptr&lt;T&gt; case, but from the wrapper without a type argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Padding.PtrPtr]
        [Refactor.InPlace]
        [Span.A]
        Ptr ptr
    )
        => Unsafe.As<Ptr, PtrPtr<T>>(ref ptr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Padding.PtrPtr]
        [Refactor.InPlace]
        [Span.A]
        PtrPtr ptr
    )
        => Unsafe.As<PtrPtr, PtrPtr<T>>(ref ptr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Padding.PtrPtr]
        [Refactor.InPlace]
        [Span.A]
        PtrPtrPtr ptr
    )
        => Unsafe.As<PtrPtrPtr, PtrPtr<T>>(ref ptr);

    /// <summary>
    /// Reinterprets this wrapper's bits as Ptr. Of the wrapper conversions out, this is the only
    /// implicit one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Ptr(
        [Span.A]
        PtrPtr<T> ptr
    )
        => Unsafe.As<PtrPtr<T>, Ptr>(ref ptr);
    /// <summary>
    /// Explicit bit reinterpretation into the PtrPtr wrapper without a type argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr(
        [Span.A]
        PtrPtr<T> ptr
    )
        => Unsafe.As<PtrPtr<T>, PtrPtr>(ref ptr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtrPtr(
        [Span.A]
        PtrPtr<T> ptr
    )
        => Unsafe.As<PtrPtr<T>, PtrPtrPtr>(ref ptr);

    /// <summary>
    /// The wrapper is pointer-sized, so the bits move unchanged. For example,
    /// (PtrPtr&lt;T&gt;)(nint)0x1000 holds 0x1000, and converting back returns 0x1000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Padding.IntPtr]
        [Refactor.InPlace]
        [Span.A]
        nint intPtr
    )
        => Unsafe.As<nint, PtrPtr<T>>(ref intPtr);
    /// <summary>
    /// Implicit, which lets a PtrPtr&lt;T&gt; be used wherever an nint is expected, as CompareTo
    /// does.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator nint(
        [Span.A]
        PtrPtr<T> ptr
    )
        => Unsafe.As<PtrPtr<T>, nint>(ref ptr);

    /// <summary>
    /// Unsigned view of the same bits. On 64-bit, 0xFFFF800000000000 is a negative nint but the
    /// same bit pattern as a nuint.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator PtrPtr<T>(
        [Padding.IntPtr]
        [Refactor.InPlace]
        [Span.A]
        nuint intPtr
    )
        => Unsafe.As<nuint, PtrPtr<T>>(ref intPtr);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator nuint(
        [Span.A]
        PtrPtr<T> ptr
    )
        => Unsafe.As<PtrPtr<T>, nuint>(ref ptr);
    #endregion

    #region Casts From

    /// <summary>
    /// Relabels the same address as T*; it does not load the T* stored at p. Reading that stored
    /// pointer takes *Get().
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator T*(
        [Group.P]
        [Priority.A]
        [Refactor.DissolveRef]
        [Span.xxxA]
        PtrPtr<T> ptr
    )
        => (T*)ptr.p;
    /// <summary>
    /// Implicit because it returns the field exactly as stored.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T**(
        [Group.P]
        [Priority.A]
        [Refactor.DissolveRef]
        [Span.xxA]
        PtrPtr<T> ptr
    )
        => ptr.p;
    /// <summary>
    /// Adds a level of indirection in type only; the numeric address is unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator T***(
        [Group.P]
        [Priority.C]
        [Refactor.DissolveRef]
        [Span.xA]
        PtrPtr<T> ptr
    )
        => (T***)ptr.p;

    /// <summary>
    /// Implicit, in line with the language's implicit conversion of any pointer to void*.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(
        [Group.VoidP]
        [Priority.B]
        [Refactor.DissolveRef]
        [Span.xxxA]
        PtrPtr<T> ptr
    )
        => ptr.p;
    /// <summary>
    /// Explicit relabel; the address value is kept.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator void**(
        [Group.VoidP]
        [Priority.D]
        [Refactor.DissolveRef]
        [Span.xxA]
        PtrPtr<T> ptr
    )
        => (void**)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator void***(
        [Group.VoidP]
        [Priority.D]
        [Refactor.DissolveRef]
        [Span.xA]
        PtrPtr<T> ptr
    )
        => (void***)ptr.p;
    #endregion

    #region Comparisons

    /// <summary>
    /// Address equality through nint, matching Equals.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr1,
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr2
    )
        => (nint)ptr1.p == (nint)ptr2.p;
    /// <summary>
    /// The exact negation of ==.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr1,
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr2
    )
        => (nint)ptr1.p != (nint)ptr2.p;

    /// <summary>
    /// Compares addresses as unsigned. On 32-bit, 0x80000000 &gt; 0x7FFFFFFF is true here, although
    /// as signed nint values they order the other way.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >(
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr1,
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr2
    )
        => (nuint)(nint)ptr1.p > (nuint)(nint)ptr2.p;
    /// <summary>
    /// The same unsigned view as &gt;, so ordering by these operators stays consistent with &gt;.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <(
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr1,
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr2
    )
        => (nuint)(nint)ptr1.p < (nuint)(nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator >=(
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr1,
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr2
    )
        => (nuint)(nint)ptr1.p >= (nuint)(nint)ptr2.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator <=(
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr1,
        [Refactor.ByValue]
        [Span.xA]
        PtrPtr<T> ptr2
    )
        => (nuint)(nint)ptr1.p <= (nuint)(nint)ptr2.p;
    #endregion

    #region Arithmetics

    /// <summary>
    /// C# pointer arithmetic on T** scales by sizeof(T*). On 64-bit, 0x1000 + 3 gives 0x1018; on
    /// 32-bit it gives 0x100C.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(int))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxA]
        int count
    )
        => (PtrPtr<T>)(ptr.p + count);
    /// <summary>
    /// The operand-swapped form scales by hand. Widening count to nint before multiplying keeps
    /// 0x40000000 * 8 from wrapping at 32 bits in a 64-bit process.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(int))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Refactor.ByValue]
        [Span.xxA]
        int count,
        [Span.A]
        PtrPtr<T> ptr
    )
        => (PtrPtr<T>)((nint)count * sizeof(T*) + (nint)ptr.p);

    /// <summary>
    /// The byte offset is formed in long, then cast to nint. On 32-bit, only its low 32 bits
    /// survive in the default unchecked context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        long count
    )
        => (PtrPtr<T>)((nint)ptr.p + (nint)(count * sizeof(T*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Refactor.ByValue]
        [Span.xxxA]
        long count,
        [Span.A]
        PtrPtr<T> ptr
    )
        => (PtrPtr<T>)((nint)(count * sizeof(T*)) + (nint)ptr.p);

    /// <summary>
    /// Here the product is formed directly in nint, so it is already native-width.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(nint))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        nint count
    )
        => (PtrPtr<T>)((nint)ptr.p + count * sizeof(T*));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(nint))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Refactor.ByValue]
        [Span.xxxA]
        nint count,
        [Span.A]
        PtrPtr<T> ptr
    )
        => (PtrPtr<T>)(count * sizeof(T*) + (nint)ptr.p);

    /// <summary>
    /// uint times int promotes to long, so 0x80000000u * 8 stays 0x400000000 before the nint cast
    /// instead of wrapping at 32 bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(uint))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        uint count
    )
        => (PtrPtr<T>)((nint)ptr.p + (nint)(count * sizeof(T*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(uint))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Refactor.ByValue]
        [Span.xxxA]
        uint count,
        [Span.A]
        PtrPtr<T> ptr
    )
        => (PtrPtr<T>)((nint)(count * sizeof(T*)) + (nint)ptr.p);

    /// <summary>
    /// Unsigned path: the product is formed in ulong, narrowed to nuint, then added, wrapping
    /// around in the default unchecked context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(ulong))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        ulong count
    )
        => (PtrPtr<T>)((nuint)ptr.p + (nuint)(count * (ulong)sizeof(T*)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(ulong))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Refactor.ByValue]
        [Span.xxxA]
        ulong count,
        [Span.A]
        PtrPtr<T> ptr
    )
        => (PtrPtr<T>)((nuint)(count * (ulong)sizeof(T*)) + (nuint)ptr.p);

    /// <summary>
    /// The product is formed in nuint, so it wraps at native width.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(nuint))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        nuint count
    )
        => (PtrPtr<T>)((nuint)ptr.p + count * (nuint)sizeof(T*));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(nuint))]
    [SilentArithmetic]
    public static PtrPtr<T> operator +(
        [Refactor.ByValue]
        [Span.xxxA]
        nuint count,
        [Span.A]
        PtrPtr<T> ptr
    )
        => (PtrPtr<T>)(count * (nuint)sizeof(T*) + (nuint)ptr.p);


    /// <summary>
    /// Scaled pointer subtraction, so a negative count moves the address forward.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(int))]
    [SilentArithmetic]
    public static PtrPtr<T> operator -(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxA]
        int count
    )
        => (PtrPtr<T>)(ptr.p - count);

    /// <summary>
    /// Mirrors the long addition: the offset is formed in long and narrowed to nint before
    /// subtracting.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SilentArithmetic]
    public static PtrPtr<T> operator -(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        long count
    )
        => (PtrPtr<T>)((nint)ptr.p - (nint)(count * sizeof(T*)));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(nint))]
    [SilentArithmetic]
    public static PtrPtr<T> operator -(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        nint count
    )
        => (PtrPtr<T>)((nint)ptr.p - count * sizeof(T*));

    /// <summary>
    /// The uint count promotes to long, so it can never be read as negative and always moves the
    /// address back.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(uint))]
    [SilentArithmetic]
    public static PtrPtr<T> operator -(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        uint count
    )
        => (PtrPtr<T>)((nint)ptr.p - (nint)(count * sizeof(T*)));

    /// <summary>
    /// Unsigned subtraction; going below zero wraps in the default unchecked context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(ulong))]
    [SilentArithmetic]
    public static PtrPtr<T> operator -(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        ulong count
    )
        => (PtrPtr<T>)((nuint)ptr.p - (nuint)(count * (ulong)sizeof(T*)));

    /// <summary>
    /// Product and subtraction are both done in nuint.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ComparableTo(Of = typeof(ulong))]
    [SilentArithmetic]
    public static PtrPtr<T> operator -(
        [Span.A]
        PtrPtr<T> ptr,
        [Refactor.ByValue]
        [Span.xxxA]
        nuint count
    )
        => (PtrPtr<T>)((nuint)ptr.p - count * (nuint)sizeof(T*));

    /// <summary>
    /// Yields a slot distance, not bytes, because C# divides the byte gap by sizeof(T*). On 64-bit,
    /// 0x1018 - 0x1000 is 3, and swapping the operands gives -3. A gap that is not a whole multiple
    /// is truncated toward zero, so 12 bytes gives 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long operator -(
        [Refactor.ByValue]
        [Span.xxxA]
        PtrPtr<T> ptr1,
        [Refactor.ByValue]
        [Span.xxxA]
        PtrPtr<T> ptr2
    )
        => ptr1.p - ptr2.p;
    #endregion
}
