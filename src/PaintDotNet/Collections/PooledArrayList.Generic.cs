/*
 * Implements a growable list whose storage is rented from ArrayPool<T>.Shared and whose list
 * objects are recycled through a per-thread stack. The static Get overloads pop a cached list, or
 * construct one, and fill it. Dispose clears the list, returns its array to the pool and pushes
 * the object back for reuse, while the finalizer only returns the array. Growth goes through
 * EnsureCapacity, which rents a larger array, copies the live prefix and returns the old one. When
 * T holds no references, serialization can write raw element bytes through a DeferredFormatter;
 * otherwise it stores a plain array.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Functional;
using PaintDotNet.IO;
using PaintDotNet.Runtime;
using PaintDotNet.Serialization;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;

namespace PaintDotNet.Collections;

[Serializable]
internal sealed partial class PooledArrayList<T>
    : IPooledList<T>,
      IArrayList<T>,
      ISerializable,
      IDeferredSerializable,
      IDeserializationCallback,
      ISpannable<T>,
      IReadOnlySpannable<T>,
      IPinnable
{
    /// <summary>
    /// Lists recycled by Dispose on this thread, created lazily by GetPerThreadCache. Each thread
    /// has its own stack, so a list disposed on one thread is reused only by Get calls on that same
    /// thread.
    /// </summary>
    [ThreadStatic]
    private static Stack<PooledArrayList<T>>? perThreadCache;

    /// <summary>
    /// Rented from ArrayPool&lt;T&gt;.Shared unless empty. Its Length can exceed the requested
    /// size, and only the first count slots are live.
    /// </summary>
    private T[] array;
    private int count;
    /// <summary>
    /// 0 while in use and 1 once returned; it is set with Interlocked.Exchange so Return proceeds
    /// only once per lifetime.
    /// </summary>
    private int isDisposed;

    private static Stack<PooledArrayList<T>> GetPerThreadCache()
        => perThreadCache ??= [];

    /// <summary>
    /// A cached list was cleared and had finalization suppressed in Return, so its disposed flag is
    /// reset and finalization is re-enabled before it is handed out.
    /// </summary>
    public static PooledArrayList<T> Get()
    {
        if (GetPerThreadCache().TryPop(out var retVal))
        {
            Volatile.Write(ref retVal.isDisposed, 0);
            GC.ReRegisterForFinalize(retVal);
        }
        else
        {
            retVal = new PooledArrayList<T>();
        }

        return retVal;
    }

    public static PooledArrayList<T> Get(int minCapacity)
    {
        var retVal = Get();
        retVal.EnsureCapacity(minCapacity);
        return retVal;
    }

    public static PooledArrayList<T> Get(IEnumerable<T> items)
    {
        var retVal = Get();
        retVal.AddRange(items);
        return retVal;
    }

    public static PooledArrayList<T> Get(IReadOnlyList<T> items)
    {
        return Get(items, 0, items.Count);
    }

    /// <summary>
    /// Count is set first so the array is rented up front and the indexer's bounds check passes.
    /// Element i lands at i - startIndex: startIndex 2 with length 3 copies items[2..4] into slots
    /// 0..2.
    /// </summary>
    public static PooledArrayList<T> Get(IReadOnlyList<T> items, int startIndex, int length)
    {
        var retVal = Get();
        retVal.Count = length;
        for (int i = startIndex; i < startIndex + length; ++i)
        {
            retVal[i - startIndex] = items[i];
        }
        return retVal;
    }

    public static PooledArrayList<T> Get(RentedArray<T> items)
    {
        return Get(items.Span);
    }

    public static PooledArrayList<T> Get(T[] items)
    {
        return Get((ReadOnlySpan<T>)items);
    }

    public static PooledArrayList<T> Get(T[] items, int startIndex, int length)
    {
        return Get(((ReadOnlySpan<T>)items).Slice(startIndex, length));
    }

    public static PooledArrayList<T> Get(ReadOnlySpan<T> items)
    {
        var retVal = Get();
        retVal.AddRange(items);
        return retVal;
    }

    /// <summary>
    /// Called by Dispose with disposing true and by the finalizer with false. Disposing empties the
    /// list and caches the object if this thread holds fewer than 128; finalizing only gives the
    /// array back to the pool and zeroes the fields.
    /// </summary>
    private static void Return(PooledArrayList<T>? list, bool disposing)
    {
        if (list is null)
        {
            return;
        }

        // A negative count also occurs between the deserialization constructor and
        // OnDeserialization.
        if (list.array is null || list.count < 0)
        {
            // trap as corrupted/double-returned
            return;
        }

        // Atomically marks the list returned; a second Dispose, or the finalizer after Dispose,
        // sees 1 and stops here.
        if (Interlocked.Exchange(ref list.isDisposed, 1) != 0)
        {
            return;
        }

        var cache = GetPerThreadCache();

        if (disposing)
        {
            list.ClearImpl();

            if (cache.Count < 128)
            {
                cache.Push(list);
            }

            GC.SuppressFinalize(list);
        }
        else
        {
            ReturnArray(list.array);
            list.array = null!;
            list.count = 0;
        }
    }

    /// <summary>
    /// Takes over an already rented array as the list's storage; count must not exceed its Length.
    /// </summary>
    public static PooledArrayList<T> FromPooledArray(T[] array, int count)
    {
        return new PooledArrayList<T>(array, count);
    }

    public int Capacity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.array.Length;
    }

    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.count;

        // Growing raises capacity when needed, and the new slots keep whatever the array already
        // held. Shrinking a reference-containing T zeroes the vacated slots so no stale references
        // stay reachable: setting a count of 5 to 2 clears slots 2..4.
        set
        {
            EnsureCapacity(value);

            if (value < this.count && RuntimeHelpers.IsReferenceOrContainsReferences<T>())
            {
                Array.Clear(this.array, value, this.count - value);
            }

            this.count = value;
        }
    }

    /// <summary>
    /// The handle exposes the list's own backing array and count. ReleaseArray does nothing, so the
    /// list keeps ownership throughout.
    /// </summary>
    public ArrayHandle<T> AcquireArray()
    {
        return new ArrayHandle<T>(this, this.array, this.count);
    }

    public void ReleaseArray()
    {
    }

    public T this[int index]
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The uint cast maps negative indexes to large values, so a single comparison rejects
            // both index < 0 and index >= count; -1 becomes 4294967295.
            if ((uint)index >= this.count)
            {
                ExceptionUtil.ThrowIndexOutOfRangeException();
            }

            return GetElementRefUnchecked(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            if ((uint)index >= this.count)
            {
                ExceptionUtil.ThrowIndexOutOfRangeException();
            }

            GetElementRefUnchecked(index) = value;
        }
    }

    public bool IsDisposed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Volatile.Read(in this.isDisposed) != 0;
    }

    public PooledArrayList()
        : this(0)
    {
    }

    public PooledArrayList(params T[] items)
        : this((IEnumerable<T>)items)
    {
    }

    public PooledArrayList(IEnumerable<T> items)
    {
        this.count = 0;
        this.array = RentArray(0);

        AddRange(items);
    }

    public PooledArrayList(ReadOnlySpan<T> items)
    {
        this.array = RentArray(items.Length);
        items.CopyTo(this.array);
        this.count = items.Length;
    }

    public PooledArrayList(int minCapacity)
    {
        this.count = 0;
        this.array = RentArray(minCapacity);
    }

    private PooledArrayList(T[] rentedArray, int count)
    {
        if (count > rentedArray.Length)
        {
            ExceptionUtil.ThrowArgumentException(nameof(count));
        }

        array = rentedArray;
        this.count = count;
    }

    /// <summary>
    /// For deferred data with a DeferredFormatter, storage is rented now and the list registers so
    /// FinishDeserialization can fill in the bytes. Otherwise the plain array is taken and the
    /// count is stored as its bitwise complement (5 becomes -6), which tells OnDeserialization to
    /// move the elements into a rented array.
    /// </summary>
    private PooledArrayList(SerializationInfo info, StreamingContext context)
    {
        count = info.GetInt32("count");

        if (info.TryGetValue("deferred", out bool deferred) && deferred)
        {
            if (context.Context is DeferredFormatter df)
            {
                this.array = RentArray(this.count);
                df.AddDeferredObject(this);
                return;
            }
        }

        this.array = info.GetValue<T[]>("array");
        this.count = ~this.count;
    }

    /// <summary>
    /// A non-negative count means no conversion is pending.
    /// </summary>
    void IDeserializationCallback.OnDeserialization(object? sender)
    {
        if (count >= 0)
        {
            return;
        }

        count = ~count;

        // The deserialized array was not rented, so it is left to the garbage collector instead of
        // being returned to the pool.
        var array2 = RentArray(count);
        Array.Copy(array, array2, count);
        array = array2;
    }

    /// <summary>
    /// The stream's leading Int32 must match the count read in the constructor. Exactly count *
    /// sizeof(T) bytes are then read straight into the pinned array; 10 ints read 40 bytes.
    /// </summary>
    unsafe void IDeferredSerializable.FinishDeserialization(Stream input, DeferredFormatter formatter)
    {
        int? maybeCount = input.TryReadInt32();
        if (maybeCount is null)
        {
            throw new FormatException();
        }
        int count = maybeCount.Value;

        if (count != this.count)
        {
            throw new InternalErrorException();
        }

        using (var handle = GCHandlePool.Shared.UseRental(this.array, GCHandleType.Pinned))
        {
            input.ReadExactly(new ExtentPtr<byte>((byte*)handle.Handle.AddrOfPinnedObject(), (nint)count * Unsafe.SizeOf<T>()));
        }
    }

    /// <summary>
    /// Raw-byte deferred output is used only when T has no references and the context carries a
    /// DeferredFormatter. Otherwise a new array trimmed to count is stored, because the pooled
    /// array may be longer and hold stale slots.
    /// </summary>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("count", count);

        if (!RuntimeHelpers.IsReferenceOrContainsReferences<T>() && context.Context is DeferredFormatter deferredFormatter)
        {
            info.AddValue("deferred", true);
            deferredFormatter.AddDeferredObject(this);
        }
        else
        {
            var copy = new T[count];
            Array.Copy(array, 0, copy, 0, count);

            info.AddValue("array", copy);
        }
    }

    /// <summary>
    /// Writes the count and then the elements' raw bytes from the pinned array, which is the layout
    /// FinishDeserialization reads back.
    /// </summary>
    unsafe void IDeferredSerializable.FinishSerialization(Stream output, DeferredFormatter formatter)
    {
        output.WriteInt32(count);

        if (count <= 0)
        {
            return;
        }

        if (RuntimeHelpers.IsReferenceOrContainsReferences<T>())
        {
            throw new InternalErrorException();
        }

        using (var handle = GCHandlePool.Shared.UseRental(array, GCHandleType.Pinned))
        {
            output.Write((byte*)handle.Handle.AddrOfPinnedObject(), (long)count * Unsafe.SizeOf<T>());
        }
    }

    /// <summary>
    /// Runs only for lists that were never disposed, since Return suppresses finalization on
    /// dispose. It returns the array but does not cache the object.
    /// </summary>
    ~PooledArrayList()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        Return(this, disposing);
    }

    [Conditional("DEBUG")]
    private void VerifyNotDisposed()
    {
        if (IsDisposed)
        {
            throw new ObjectDisposedException(nameof(PooledArrayList<T>));
        }
    }

    /// <summary>
    /// Length 0 uses the empty array literal instead of the pool, and ReturnArray skips length-0
    /// arrays, so the empty array never enters the pool. Pool arrays can be longer than requested,
    /// so a request for 5 may yield 8.
    /// </summary>
    private static T[] RentArray(int minimumLength)
    {
        if (minimumLength == 0)
        {
            return [];
        }
        else
        {
            return ArrayPool<T>.Shared.Rent(minimumLength);
        }
    }

    private static void ReturnArray(T[] array)
    {
        if (array.Length != 0)
        {
            // Reference-containing arrays are cleared on return so the pool keeps no references
            // alive.
            ArrayPool<T>.Shared.Return(array, clearArray: RuntimeHelpers.IsReferenceOrContainsReferences<T>());
        }
    }

    /// <summary>
    /// Bounds-checked against the array length, not count, so slots past count but within capacity
    /// can be reached.
    /// </summary>
    public ref T GetElementRef(int index) => ref this.array[index];

    /// <summary>
    /// Performs no bounds check; callers validate the index first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal ref T GetElementRefUnchecked(int index) => ref this.array.DangerousGetReferenceAt(index);

    public void Add(T item)
    {
        if (this.count == this.array.Length)
        {
            // Doubles the capacity with a minimum of 4: counts 0, 4 and 8 grow to 4, 8 and 16. The
            // checked multiply throws OverflowException once doubling exceeds int.MaxValue.
            EnsureCapacity(Math.Max(4, checked(2 * this.count)));
        }

        var i = this.count++;
        ref var e = ref GetElementRefUnchecked(i);
        e = item;
    }

    public void AddRange(T[] items)
    {
        if (items.Length == 0)
        {
            return;
        }

        EnsureCapacity(checked((this.count + unchecked(items.Length))));
        Array.Copy(items, 0, this.array, this.count, items.Length);
        this.count += items.Length;
    }

    /// <summary>
    /// Takes an enumerator, which may be a ref struct. Count and capacity are held in locals and a
    /// ref walks the array, so each element is stored without a per-element bounds check.
    /// </summary>
    public void AddRange<TEnumerator>(TEnumerator itemsEnum)
        where TEnumerator : IEnumerator<T>, allows ref struct
    {
        var count = this.count;
        var capacity = this.array.Length;

        var more = itemsEnum.MoveNext();

        while (more)
        {
            if (count == capacity)
            {
                // Published before growing, because EnsureCapacity copies only this.count elements
                // into the new array.
                this.count = count;
                EnsureCapacity(Math.Max(4, checked(2 * count)));
                capacity = this.array.Length;
            }
            ref var ptr = ref this.array[count];
            // Stops at capacity or at the end of input; the outer loop then grows the array and
            // resumes with a fresh ref into the new one.
            for (; count < capacity && more; ++count)
            {
                ptr = itemsEnum.Current;
                ptr = ref Unsafe.Add(ref ptr, 1);

                more = itemsEnum.MoveNext();
            }
        }

        this.count = count;
    }

    public void AddRange(ReadOnlySpan<T> span)
    {
        if (span.Length == 0)
        {
            return;
        }

        EnsureCapacity(checked((this.count + span.Length)));
        // The slice starting at count is the free tail, which EnsureCapacity has made long enough.
        span.CopyTo(PaintDotNet.Span.Create(this.array).Slice(this.count));
        this.count += span.Length;
    }

    /// <summary>
    /// The span covers only the first count elements; ReleaseSpan does nothing.
    /// </summary>
    public SpanHandle<T> AcquireSpan()
    {
        return new SpanHandle<T>(this, new Span<T>(this.array)[..this.count]);
    }

    public void ReleaseSpan()
    {
    }

    ReadOnlySpanHandle<T> IReadOnlySpannable<T>.AcquireSpan()
    {
        return new ReadOnlySpanHandle<T>(this, new ReadOnlySpan<T>(this.array)[..this.count]);
    }

    /// <summary>
    /// Keeps the rented array; through the Count setter it zeroes the old elements when T contains
    /// references.
    /// </summary>
    public void Clear()
    {
        Count = 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void ClearImpl()
    {
        this.count = 0;
        ReturnArray(this.array);
        this.array = RentArray(0);
    }

    public bool Contains(T item)
    {
        // Skips the search on an empty list.
        return this.count != 0 && !(IndexOf(item) < 0);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        Array.Copy(this.array, 0, array, arrayIndex, this.count);
    }

    public void CopyTo(IPinnableList<T> list, int listIndex)
    {
        using (var dstHandle = ((ISpannable<T>)list).AcquireSpan())
        using (var srcHandle = AcquireSpan())
        {
            var src = srcHandle.Span;
            src.CopyTo(dstHandle.Span.Slice(listIndex));
        }
    }

    public RentedArray<T> Detach()
    {
        return DetachImpl();
    }

    /// <summary>
    /// Ownership of the rented array and count moves to the RentedArray. The list is left empty on
    /// the empty array and stays usable.
    /// </summary>
    private RentedArray<T> DetachImpl()
    {
        var retVal = new RentedArray<T>(this.array, this.count);
        this.array = RentArray(0);
        this.count = 0;
        return retVal;
    }

    public void EnsureCapacity(int minCapacity)
    {
        // Only ever grows. It copies just the count live elements, then returns the old array to
        // the pool.
        if (this.array.Length < minCapacity)
        {
            var newArray = RentArray(minCapacity);
            Array.Copy(this.array, 0, newArray, 0, this.count);
            ReturnArray(this.array);
            this.array = newArray;
        }
    }

    public T GetUnchecked(int index) => this.array[index];

    public int IndexOf(T item)
    {
        // Searches only the live prefix, so stale slots past count never match.
        return Array.IndexOf(this.array, item, 0, this.count);
    }

    /// <summary>
    /// An index equal to count appends; a negative or larger index throws.
    /// </summary>
    public void Insert(int index, T item)
    {
        if ((uint)index > this.count)
        {
            ExceptionUtil.ThrowArgumentOutOfRangeException();
        }

        if (this.count == this.array.Length)
        {
            EnsureCapacity(Math.Max(4, checked(2 * this.count)));
        }

        if (index < this.count)
        {
            // Shifts elements index..count-1 one slot right; capacity was ensured above, so slot
            // count is free.
            Array.Copy(this.array, index, this.array, index + 1, this.count - index);
        }

        ++this.count;
        GetElementRefUnchecked(index) = item;
    }

    public void ModifyByRef<TActionByRef>(int index, TActionByRef modifyAction)
        where TActionByRef : struct, IActionByRef<T>
    {
        if ((uint)index >= this.count)
        {
            ExceptionUtil.ThrowArgumentOutOfRangeException();
        }

        // Invoke receives a ref to the stored element, so changes land directly in the list.
        modifyAction.Invoke(ref GetElementRefUnchecked(index));
    }

    public bool Remove(T item)
    {
        int index = IndexOf(item);
        if (index >= 0)
        {
            RemoveAt(index);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void RemoveAt(int index)
    {
        if ((uint)index >= this.count)
        {
            ExceptionUtil.ThrowArgumentOutOfRangeException();
        }

        // Removing the only element goes through Clear, which keeps the array and clears
        // references.
        if (index == 0 && this.count == 1)
        {
            Clear();
            return;
        }

        --this.count;

        if (index < this.count)
        {
            // Shifts the tail left over the removed slot; the old last slot, now past count, is
            // then defaulted for reference types.
            Array.Copy(this.array, index + 1, this.array, index, this.count - index);
        }

        if (RuntimeHelpers.IsReferenceOrContainsReferences<T>())
        {
            GetElementRefUnchecked(this.count) = default!;
        }
    }

    /// <summary>
    /// With count 10, RemoveRange(2, 3) sets count to 7, moves elements 5..9 to 2..6 and, for
    /// reference types, clears slots 7..9. Removing every element forces startIndex 0 and goes
    /// through Clear.
    /// </summary>
    public void RemoveRange(int startIndex, int count)
    {
        if (startIndex < 0 || count < 0 || startIndex + count > this.count)
        {
            ExceptionUtil.ThrowArgumentOutOfRangeException();
        }

        if (count == this.count)
        {
            Clear();
            return;
        }

        this.count -= count;

        if (startIndex < this.count)
        {
            Array.Copy(this.array, startIndex + count, this.array, startIndex, this.count - startIndex);
        }

        if (RuntimeHelpers.IsReferenceOrContainsReferences<T>())
        {
            Array.Clear(this.array, this.count, count);
        }
    }

    /// <summary>
    /// Returns a fresh array exactly count long, never the pooled one.
    /// </summary>
    public T[] ToArray()
    {
        if (this.count == 0)
        {
            return [];
        }
        else
        {
            var retVal = new T[this.count];
            Array.Copy(this.array, retVal, this.count);
            return retVal;
        }
    }

    /// <summary>
    /// Shrinks only when at most half the capacity is in use, such as count 3 of 16; a count of 0
    /// moves the list to the empty array.
    /// </summary>
    public void TrimExcess()
    {
        if (this.count <= (this.array.Length / 2))
        {
            var newArray = RentArray(this.count);
            Array.Copy(this.array, newArray, this.count);
            ReturnArray(this.array);
            this.array = newArray;
        }
    }

    /// <summary>
    /// Returns the struct enumerator so foreach over the list type itself does not box; the
    /// interface overloads below do box it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Enumerator GetEnumerator() => new Enumerator(this);

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => this.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();

    /// <summary>
    /// Works only for element types without references, and an elementIndex equal to count yields
    /// an empty handle. Otherwise the array is pinned by a rented GCHandle and the pointer is
    /// offset by elementIndex * sizeof(T). Detaching the handle into the MemoryHandle keeps the pin
    /// alive past the using; disposing that MemoryHandle frees it and calls Unpin, which does
    /// nothing here.
    /// </summary>
    MemoryHandle IPinnable.Pin(int elementIndex)
    {
        if (RuntimeHelpers.IsReferenceOrContainsReferences<T>())
        {
            throw new InvalidOperationException($"{typeof(T).FullName} is not pinnable");
        }

        if ((uint)elementIndex > this.count)
        {
            ExceptionUtil.ThrowIndexOutOfRangeException();
        }

        if (elementIndex == this.count)
        {
            return new MemoryHandle();
        }

        using var handle = GCHandlePool.Shared.UseRental(this.array, GCHandleType.Pinned);
        unsafe
        {
            var ptr = (void*)(((byte*)handle.Handle.AddrOfPinnedObject()) + (((nint)elementIndex) * Unsafe.SizeOf<T>()));
            return new MemoryHandle(ptr, handle.Detach(), this);
        }
    }

    void IPinnable.Unpin()
    {
    }

    #region ICollection
    bool ICollection<T>.IsReadOnly => false;
    #endregion
}
