using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// A pointer to a run of <see cref="Length"/> consecutive elements in unmanaged or pinned memory:
/// a span that can be stored and passed where a <see cref="Span{T}"/> cannot. It owns nothing and
/// does not keep the memory alive.
/// </summary>
[DebuggerDisplay("Ptr = {(nint)ptr}, Length = {length}")]
public readonly unsafe partial struct ExtentPtr<T>
    : IEquatable<ExtentPtr<T>>
    where T : unmanaged
{
    private readonly T* ptr;
    private readonly int length;

    public static ExtentPtr<T> Empty
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    public T* Ptr
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.ptr;
    }

    /// <summary>One past the last element; not to be dereferenced.</summary>
    public T* EndPtr
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.ptr + this.length;
    }

    public int Length
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.length;
    }

    public bool IsEmpty
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.length == 0;
    }

    /// <summary>The element at <paramref name="index"/>, checked against the length.</summary>
    public ref T this[int index]
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            if (unchecked((uint)index >= (uint)this.length))
            {
                throw new IndexOutOfRangeException();
            }

            return ref this.ptr[index];
        }
    }

    /// <summary>
    /// A null pointer is allowed only with a length of 0; the length may not be negative.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ExtentPtr(T* ptr, int length)
    {
        if (length < 0 || (ptr == null && length != 0))
        {
            ThrowInvalidArguments(length);
        }

        this.ptr = ptr;
        this.length = length;
    }

    /// <summary>A native-sized length, as buffer sizes come; it must fit in an int.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ExtentPtr(T* ptr, nint length)
        : this(ptr, checked((int)length))
    {
    }

    /// <summary>An unsigned native-sized length; it must fit in an int.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ExtentPtr(T* ptr, nuint length)
        : this(ptr, checked((int)length))
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private ExtentPtr(T* ptr, int length, bool unused)
    {
        this.ptr = ptr;
        this.length = length;
    }

    /// <summary>Creates the extent without checking its arguments.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ExtentPtr<T> UncheckedCreate(T* ptr, int length) => new ExtentPtr<T>(ptr, length, false);

    /// <summary>Creates the extent from a native-sized count, which must fit an int.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ExtentPtr<T> UncheckedCreate(T* ptr, nint length) => new ExtentPtr<T>(ptr, checked((int)length), false);

    /// <summary>The reference that a <c>fixed</c> statement pins: the first element, or null when empty.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ref T GetPinnableReference()
    {
        if (this.length == 0)
        {
            return ref Unsafe.NullRef<T>();
        }

        return ref *this.ptr;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Span<T> AsSpan() => new Span<T>(this.ptr, this.length);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Span<T>(ExtentPtr<T> extent) => extent.AsSpan();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ReadOnlySpan<T>(ExtentPtr<T> extent) => new ReadOnlySpan<T>(extent.ptr, extent.length);

    /// <summary>
    /// The same bytes seen as elements of <typeparamref name="TTo"/>; a trailing part too short
    /// for a whole <typeparamref name="TTo"/> is left out.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ExtentPtr<TTo> Cast<TTo>()
        where TTo : unmanaged
    {
        long bytes = (long)this.length * sizeof(T);
        return ExtentPtr<TTo>.UncheckedCreate((TTo*)this.ptr, checked((int)(bytes / sizeof(TTo))));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ExtentPtr<T> Slice(nint start)
    {
        if ((nuint)start > (nuint)this.length)
        {
            ThrowArgumentOutOfRange(nameof(start));
        }

        return UncheckedCreate(this.ptr + start, this.length - (int)start);
    }

    /// <summary>The elements from <paramref name="start"/> on; a start past the end throws.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ExtentPtr<T> Slice(nuint start)
    {
        if (start > (nuint)this.length)
        {
            ThrowArgumentOutOfRange(nameof(start));
        }

        return UncheckedCreate(this.ptr + start, this.length - (int)start);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ExtentPtr<T> Slice(nint start, nint length)
    {
        // Both checks are done unsigned, so a negative start or length fails as too large.
        if ((nuint)start > (nuint)this.length || (nuint)length > (nuint)(this.length - start))
        {
            ThrowArgumentOutOfRange(nameof(start));
        }

        return UncheckedCreate(this.ptr + start, (int)length);
    }

    /// <summary>Copies every element to <paramref name="destination"/>, which must be at least as long.</summary>
    /// <summary>A rented copy of the elements, as <c>ReadOnlySpanExtensions.ToRentedArray</c> makes it.</summary>
    internal RentedArray<T> ToRentedArray(bool zeroFill = true) => Collections.ReadOnlySpanExtensions.ToRentedArray((ReadOnlySpan<T>)this, zeroFill);

    /// <summary>Sets every element to zero.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear() => BufferUtil.Clear(this.ptr, (long)this.length * sizeof(T));

    /// <summary>Sets every element to <paramref name="value"/>, bit for bit.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Fill(T value) => BufferUtil.BitwiseFill(this.ptr, value, length);

    public void CopyTo(ExtentPtr<T> destination) => AsSpan().CopyTo(destination.AsSpan());

    public void CopyTo(Span<T> destination) => AsSpan().CopyTo(destination);

    public bool Equals(ExtentPtr<T> other) => this.ptr == other.ptr && this.length == other.length;

    public override bool Equals([NotNullWhen(true)] object? obj) => obj is ExtentPtr<T> other && Equals(other);

    public override int GetHashCode() => HashCodeUtil.CombineHashCodes(((nint)this.ptr).GetHashCode(), this.length);

    public static bool operator ==(ExtentPtr<T> a, ExtentPtr<T> b) => a.Equals(b);

    public static bool operator !=(ExtentPtr<T> a, ExtentPtr<T> b) => !a.Equals(b);

    private static void ThrowInvalidArguments(int length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }

        throw new ArgumentNullException("ptr");
    }

    private static void ThrowArgumentOutOfRange(string paramName) => throw new ArgumentOutOfRangeException(paramName);
}
