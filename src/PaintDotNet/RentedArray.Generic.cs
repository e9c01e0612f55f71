using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.Collections;
using static PaintDotNet.Diagnostics.Validate;

namespace PaintDotNet;

/// <summary>
/// A mutable struct owning an array rented from ArrayPool&lt;T&gt;.Shared; copying it shares the
/// array, so only one copy should be disposed or resized.
/// </summary>
internal partial struct RentedArray<T>
    : IEnumerable<T>,
      System.Collections.IEnumerable,
      ISpannable<T>,
      IReadOnlySpannable<T>,
      IDisposable
{
    private T[] array;
    private int length;

    public RentedArray(int requestedLength, bool zeroFill = true)
    {
        // ArrayPool.Rent may return a larger array than requested, so the logical length is
        // tracked separately from Capacity.
        _ = IsNotNegative(requestedLength);

        this.array = ArrayPool<T>.Shared.Rent(requestedLength);
        this.length = requestedLength;

        if (zeroFill)
        {
            // Only the requested range is cleared; pooled elements past it may hold old data.
            this.array.AsSpan().Slice(start: 0, requestedLength).Clear();
        }
    }

    internal RentedArray(T[] array, int length)
    {
        _ = IsNotNull(array);

        // It's permissible for the caller to only require a portion of the array to be used
        _ = IsLessThanOrEqualTo(length, array.Length);

        this.array = array;
        this.length = length;
    }

    /// <remarks>
    /// When dealing with reference types in T, you likely want to clear the array before returning it, so it doesn't
    /// hold onto any garbage references.
    /// See the documentation on <see cref="ArrayPool{T}.Return(T[], bool)"/>.
    /// </remarks>
    public void Dispose()
    {
        if (this.array is not null)
        {
            // Reference-containing T is cleared on return so the pool keeps no references alive.
            ArrayPool<T>.Shared.Return(this.array, clearArray: RuntimeHelpers.IsReferenceOrContainsReferences<T>());
        }

        // Nulling the field makes a second Dispose on this copy a no-op.
        this.array = null!;
        this.length = 0;
    }

    [Conditional("DEBUG")]
    private readonly void DebugVerify()
    {
        _ = this.array is null || this.Array.Length >= this.Length;
    }

    public ref T this[int index]
    {
        get
        {
            // Returns a reference into the whole array, so only Capacity bounds the index, not
            // Length.
            return ref this.array![index];
        }
    }

    public int Length
    {
        readonly get
        {
            return this.length;
        }

        set
        {
            // Growing through the setter always zero-fills the new elements.
            Resize(value, zeroFill: true);
        }
    }

    public readonly int Capacity
    {
        get => this.array?.Length ?? 0;
    }

    public readonly bool IsEmpty
    {
        get => this.Length == 0;
    }

    /// <remarks>
    /// Even if this is an empty <see cref="RentedArray{T}"/>, this still will return a non-null reference.
    /// </remarks>
    public readonly T[] Array
    {
        get => this.array ?? System.Array.Empty<T>();
    }

    public readonly ArraySegment<T> ArraySegment
    {
        get => new(this.Array, offset: 0, this.length);
    }

    public readonly Span<T> Span
    {
        // Slicing a span over a null array with length 0 gives an empty span after Dispose.
        get => new Span<T>(this.array).Slice(0, this.length);
    }

    public readonly RentedArray<T> ToRentedArray()
    {
        // Makes an independent rented copy; disposing either one does not affect the other.
        return Span.ToRentedArray(true);
    }

    public readonly T[] ToArray()
    {
        return Span.ToArray();
    }

    public static implicit operator ArraySegment<T>(RentedArray<T> array) => array.ArraySegment;
    public static implicit operator Span<T>(RentedArray<T> array) => array.Span;
    public static implicit operator ReadOnlySpan<T>(RentedArray<T> array) => array.Span;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ref T GetPinnableReference()
    {
        return ref this.Span.GetPinnableReference();
    }

    /// <summary>
    /// Acquires a handle that can be used to access the span contents of this <see cref="RentedArray{T}"/>.
    /// </summary>
    public SpanHandle<T> AcquireSpan()
    {
        return new SpanHandle<T>(this.Span);
    }

    ReadOnlySpanHandle<T> IReadOnlySpannable<T>.AcquireSpan()
    {
        return AcquireSpan();
    }

    public void ReleaseSpan()
    {
    }

    /// <summary>
    /// Increases or decreases the length of this array.
    /// </summary>
    /// <param name="newRequestedLength">The new, requested length of this array.</param>
    /// <param name="zeroFill">
    /// If true, all array elements in the range after the previous and new lengths should be zero-filled.
    /// </param>
    public void Resize(int newRequestedLength, bool zeroFill = true)
    {
        _ = IsNotNegative(newRequestedLength);

        // Growth within Capacity reuses the buffer, e.g. Length 10 to 14 with Capacity 16 only
        // clears elements 10 to 13 when zeroFill is set.
        if (newRequestedLength > this.length && newRequestedLength <= this.Capacity)
        {
            if (zeroFill)
            {
                var subSpan = this.array.AsSpan().Slice(this.length, newRequestedLength - this.length);
                subSpan.Clear();
            }

            this.length = newRequestedLength;
        }
        else if (newRequestedLength < this.length && newRequestedLength > this.Capacity / 2)
        {
            // If newRequestedLength is more than half this.Capacity:
            //  - We keep the existing buffer to prevent needless allocations
            //  - We don't zero the leftover bytes, because we're not concerned with sensitive information between
            //     newRequestedLength and this.length.

            if (RuntimeHelpers.IsReferenceOrContainsReferences<T>())
            {
                // We do need to zero out the unused portion of the buffer even if we don't intend to return the buffer to the pool.
                var subBuffer = this.array.AsSpan().Slice(newRequestedLength, this.length - newRequestedLength);
                subBuffer.Clear();
            }

            this.length = newRequestedLength;
        }
        else if (newRequestedLength != this.length)
        {
            if (newRequestedLength == 0)
            {
                // The struct is reset before disposing the old copy, leaving this empty with a
                // null array.
                var oldThis = this;
                this = default;
                oldThis.Dispose();
            }
            else
            {
                // We need a new array entirely because the old is either too small or too large.
                var newThis = new RentedArray<T>(newRequestedLength, zeroFill);
                // Growing past Capacity or shrinking to half or less allocates a new rented array
                // and copies the overlapping prefix.
                Span<T> currentSpan = this.Span;

                currentSpan.Slice(0, Math.Min(this.length, newRequestedLength)).CopyTo(newThis.Span);

                var oldThis = this;
                this = newThis;
                oldThis.Dispose();
            }
        }
    }

    public ArraySegment<T>.Enumerator GetEnumerator()
    {
        // Enumerates only the first Length elements, not the whole rented array.
        return new ArraySegment<T>(this.Array, offset: 0, this.length).GetEnumerator();
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => this.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
}
