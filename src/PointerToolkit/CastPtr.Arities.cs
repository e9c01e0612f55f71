/*
 * Wraps a T* in a stack-only struct that a T* converts to implicitly, and that converts implicitly
 * back to T*, to a pointer to any of its listed base types, or to void*, so one value can be
 * passed where any of those pointer types is expected. Every arity follows the same pattern: a
 * single T* field, an incoming conversion that reads the pointer parameter's own memory as the
 * struct, and outgoing conversions that return the stored address with only its type changed. None
 * of the conversions checks anything, so null or dangling addresses pass through as they are.
 */
using System.Runtime.CompilerServices;

namespace PointerToolkit;

/// <summary>
/// A pointer to T that converts implicitly to a pointer of any of its 1 base type or to void*;
/// the same layout and conversions as the nine-argument form.
/// </summary>
public readonly unsafe ref struct CastPtr<T, TBase1>
    where T : unmanaged
    where TBase1 : unmanaged
{
    /// <summary>
    /// The only field, so the struct is exactly as wide as a T* (8 bytes in a 64-bit process, 4 in
    /// a 32-bit one) and laid out like one; the conversion from T* depends on this, and an added
    /// field would make it read past the pointer it copies.
    /// </summary>
    private readonly T* p;

    /// <summary>
    /// Stores the address as given, with no null check; the conversion from T* reaches the same
    /// result by reinterpreting memory instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CastPtr(T* p)
    {
        this.p = p;
    }

    /// <summary>
    /// &amp;p is the address of the parameter's own copy of the pointer; reading that slot as a
    /// CastPtr yields a wrapper whose field equals p, so a T* holding 4096 becomes a wrapper
    /// holding 4096.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator CastPtr<T, TBase1>(T* p) => *(CastPtr<T, TBase1>*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CastPtr<T, TBase1> ptr) => ptr.p;
    /// <summary>
    /// A plain pointer cast that keeps the address: from 4096 it returns a TBase1* holding 4096, so
    /// the caller must ensure a TBase1 lies at offset 0 of the T, because nothing here checks it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase1*(CastPtr<T, TBase1> ptr) => (TBase1*)ptr.p;
    /// <summary>
    /// Returns the stored address untyped, the same number that every other conversion out returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CastPtr<T, TBase1> ptr) => ptr.p;
}

/// <summary>
/// A pointer to T that converts implicitly to a pointer of any of its 2 base types or to void*;
/// the same layout and conversions as the nine-argument form.
/// </summary>
public readonly unsafe ref struct CastPtr<T, TBase1, TBase2>
    where T : unmanaged
    where TBase1 : unmanaged
    where TBase2 : unmanaged
{
    /// <summary>
    /// Same single-pointer layout as the one-base form; the reinterpreting conversion below is
    /// valid only while that holds.
    /// </summary>
    private readonly T* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CastPtr(T* p)
    {
        this.p = p;
    }

    /// <summary>
    /// Because this operator is implicit, a T* can be passed wherever this struct is expected with
    /// no cast at the call site; the result is a ref struct, so it stays on the stack and cannot be
    /// boxed or kept in a class field.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator CastPtr<T, TBase1, TBase2>(T* p) => *(CastPtr<T, TBase1, TBase2>*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CastPtr<T, TBase1, TBase2> ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase1*(CastPtr<T, TBase1, TBase2> ptr) => (TBase1*)ptr.p;
    /// <summary>
    /// TBase1* and TBase2* taken from one wrapper hold the same address, so they alias the same
    /// bytes and a write through one is seen through the other.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase2*(CastPtr<T, TBase1, TBase2> ptr) => (TBase2*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CastPtr<T, TBase1, TBase2> ptr) => ptr.p;
}

/// <summary>
/// A pointer to T that converts implicitly to a pointer of any of its 3 base types or to void*;
/// the same layout and conversions as the nine-argument form.
/// </summary>
public readonly unsafe ref struct CastPtr<T, TBase1, TBase2, TBase3>
    where T : unmanaged
    where TBase1 : unmanaged
    where TBase2 : unmanaged
    where TBase3 : unmanaged
{
    /// <summary>
    /// Readonly, so a wrapper's address never changes after creation; a different address needs a
    /// new wrapper.
    /// </summary>
    private readonly T* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CastPtr(T* p)
    {
        this.p = p;
    }

    /// <summary>
    /// A null T* is copied in like any other value, and every conversion out then yields null of
    /// the target type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator CastPtr<T, TBase1, TBase2, TBase3>(T* p) => *(CastPtr<T, TBase1, TBase2, TBase3>*)&p;
    /// <summary>
    /// Returns exactly the pointer that went in, so a round trip from T* through the wrapper and
    /// back leaves it unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CastPtr<T, TBase1, TBase2, TBase3> ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase1*(CastPtr<T, TBase1, TBase2, TBase3> ptr) => (TBase1*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase2*(CastPtr<T, TBase1, TBase2, TBase3> ptr) => (TBase2*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase3*(CastPtr<T, TBase1, TBase2, TBase3> ptr) => (TBase3*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CastPtr<T, TBase1, TBase2, TBase3> ptr) => ptr.p;
}

/// <summary>
/// A pointer to T that converts implicitly to a pointer of any of its 4 base types or to void*;
/// the same layout and conversions as the nine-argument form.
/// </summary>
public readonly unsafe ref struct CastPtr<T, TBase1, TBase2, TBase3, TBase4>
    where T : unmanaged
    where TBase1 : unmanaged
    where TBase2 : unmanaged
    where TBase3 : unmanaged
    where TBase4 : unmanaged
{
    /// <summary>
    /// The unmanaged constraints are what let the code name T* and each TBase pointer at all; they
    /// do not tie T to its bases, so any unmanaged types are accepted.
    /// </summary>
    private readonly T* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CastPtr(T* p)
    {
        this.p = p;
    }

    /// <summary>
    /// The attribute on each member is a hint that the JIT inline the call, so in optimized code a
    /// conversion can reduce to moving one pointer value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator CastPtr<T, TBase1, TBase2, TBase3, TBase4>(T* p) => *(CastPtr<T, TBase1, TBase2, TBase3, TBase4>*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CastPtr<T, TBase1, TBase2, TBase3, TBase4> ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase1*(CastPtr<T, TBase1, TBase2, TBase3, TBase4> ptr) => (TBase1*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase2*(CastPtr<T, TBase1, TBase2, TBase3, TBase4> ptr) => (TBase2*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase3*(CastPtr<T, TBase1, TBase2, TBase3, TBase4> ptr) => (TBase3*)ptr.p;
    /// <summary>
    /// Each base gets its own operator, chosen by the target pointer type: from one wrapper at
    /// 4096, TBase1* through TBase4* all come back as 4096.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase4*(CastPtr<T, TBase1, TBase2, TBase3, TBase4> ptr) => (TBase4*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CastPtr<T, TBase1, TBase2, TBase3, TBase4> ptr) => ptr.p;
}

/// <summary>
/// A pointer to T that converts implicitly to a pointer of any of its 5 base types or to void*;
/// the same layout and conversions as the nine-argument form.
/// </summary>
public readonly unsafe ref struct CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5>
    where T : unmanaged
    where TBase1 : unmanaged
    where TBase2 : unmanaged
    where TBase3 : unmanaged
    where TBase4 : unmanaged
    where TBase5 : unmanaged
{
    /// <summary>
    /// One field, one pointer wide, as in every arity; adding a base type adds an operator, never a
    /// field.
    /// </summary>
    private readonly T* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CastPtr(T* p)
    {
        this.p = p;
    }

    /// <summary>
    /// Works by reading the parameter slot as the struct, so no constructor runs and no per-field
    /// copy is made.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5>(T* p) => *(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5>*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5> ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase1*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5> ptr) => (TBase1*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase2*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5> ptr) => (TBase2*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase3*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5> ptr) => (TBase3*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase4*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5> ptr) => (TBase4*)ptr.p;
    /// <summary>
    /// Retypes without an offset: a TBase5 is read correctly through the result only if its bytes
    /// begin where the T begins.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase5*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5> ptr) => (TBase5*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5> ptr) => ptr.p;
}

/// <summary>
/// A pointer to T that converts implicitly to a pointer of any of its 6 base types or to void*;
/// the same layout and conversions as the nine-argument form.
/// </summary>
public readonly unsafe ref struct CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6>
    where T : unmanaged
    where TBase1 : unmanaged
    where TBase2 : unmanaged
    where TBase3 : unmanaged
    where TBase4 : unmanaged
    where TBase5 : unmanaged
    where TBase6 : unmanaged
{
    /// <summary>
    /// Holds the address the wrapper was built from; all eight conversions out read this one field.
    /// </summary>
    private readonly T* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CastPtr(T* p)
    {
        this.p = p;
    }

    /// <summary>
    /// Same reinterpretation as the smaller forms: with p holding 4096, the struct read from &amp;p
    /// has its field at 4096.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6>(T* p) => *(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6>*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6> ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase1*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6> ptr) => (TBase1*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase2*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6> ptr) => (TBase2*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase3*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6> ptr) => (TBase3*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase4*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6> ptr) => (TBase4*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase5*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6> ptr) => (TBase5*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase6*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6> ptr) => (TBase6*)ptr.p;
    /// <summary>
    /// Converting to void* hands back the raw address with no type attached, for calls that accept
    /// any pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6> ptr) => ptr.p;
}

/// <summary>
/// A pointer to T that converts implicitly to a pointer of any of its 7 base types or to void*;
/// the same layout and conversions as the nine-argument form.
/// </summary>
public readonly unsafe ref struct CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7>
    where T : unmanaged
    where TBase1 : unmanaged
    where TBase2 : unmanaged
    where TBase3 : unmanaged
    where TBase4 : unmanaged
    where TBase5 : unmanaged
    where TBase6 : unmanaged
    where TBase7 : unmanaged
{
    /// <summary>
    /// The single T* is all the state; with seven bases the struct is still one pointer wide.
    /// </summary>
    private readonly T* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CastPtr(T* p)
    {
        this.p = p;
    }

    /// <summary>
    /// Since the wrapper and the pointer share one layout, the read through &amp;p copies the
    /// pointer's value into the returned wrapper.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7>(T* p) => *(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7>*)&p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7> ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase1*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7> ptr) => (TBase1*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase2*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7> ptr) => (TBase2*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase3*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7> ptr) => (TBase3*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase4*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7> ptr) => (TBase4*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase5*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7> ptr) => (TBase5*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase6*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7> ptr) => (TBase6*)ptr.p;
    /// <summary>
    /// As with every base conversion, nothing links TBase7 to T; a type argument that does not
    /// match the T still compiles, and the returned pointer holds the same address regardless.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase7*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7> ptr) => (TBase7*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7> ptr) => ptr.p;
}

/// <summary>
/// A pointer to T that converts implicitly to a pointer of any of its 9 base types or to void*;
/// the same layout and conversions as the nine-argument form.
/// </summary>
public readonly unsafe ref struct CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9>
    where T : unmanaged
    where TBase1 : unmanaged
    where TBase2 : unmanaged
    where TBase3 : unmanaged
    where TBase4 : unmanaged
    where TBase5 : unmanaged
    where TBase6 : unmanaged
    where TBase7 : unmanaged
    where TBase8 : unmanaged
    where TBase9 : unmanaged
{
    /// <summary>
    /// Same single-field layout as every smaller form, one pointer wide despite nine base types.
    /// </summary>
    private readonly T* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CastPtr(T* p)
    {
        this.p = p;
    }

    /// <summary>
    /// Reads the parameter's slot as this struct: with p at 4096 the wrapper's field is 4096, and
    /// no constructor runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9>(T* p) => *(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9>*)&p;
    /// <summary>
    /// Hands back the stored T* unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase1*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => (TBase1*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase2*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => (TBase2*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase3*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => (TBase3*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase4*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => (TBase4*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase5*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => (TBase5*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase6*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => (TBase6*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase7*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => (TBase7*)ptr.p;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase8*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => (TBase8*)ptr.p;
    /// <summary>
    /// The last base conversion, like the other eight, keeps the address and only changes the type,
    /// so TBase9* from 4096 is 4096.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator TBase9*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => (TBase9*)ptr.p;
    /// <summary>
    /// The untyped exit: the stored address with no type, equal to what the T* and every TBase
    /// conversion return.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CastPtr<T, TBase1, TBase2, TBase3, TBase4, TBase5, TBase6, TBase7, TBase8, TBase9> ptr) => ptr.p;
}
