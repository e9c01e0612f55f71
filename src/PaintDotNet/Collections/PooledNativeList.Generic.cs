using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Functional;

#nullable enable

namespace PaintDotNet.Collections;

/// <summary>
/// A list of unmanaged values kept in native memory, outside the GC heap. Get() takes an emptied
/// list from a per-thread cache (or makes a new one), and Dispose() empties it and parks it there
/// again with its buffer, so lists that are made and thrown away often reuse their memory. The
/// buffer grows by doubling; the finalizer frees it when a list is never disposed.
/// </summary>
internal sealed unsafe partial class PooledNativeList<T>
    : IList<T>,
      IReadOnlyList<T>,
      IDisposable,
      IPinnable
    where T : unmanaged
{
    /// <summary>
    /// At most this many emptied lists are parked per thread; a list disposed beyond that frees
    /// its buffer at once.
    /// </summary>
    internal const int MaxCachedPerThread = 128;

    /// <summary>
    /// A parked list keeps its buffer for the next user unless the buffer is larger than this
    /// (in bytes), so one huge list does not pin a large block in every cache slot.
    /// </summary>
    internal const nint MaxCachedBufferBytes = 1024 * 1024;

    private const int MinGrowCapacity = 4;

    [ThreadStatic]
    private static Stack<PooledNativeList<T>>? perThreadCache;

    private T* buffer;
    private int capacity;
    private int count;
    private int isDisposed;

    private static Stack<PooledNativeList<T>> GetPerThreadCache()
        => perThreadCache ??= new Stack<PooledNativeList<T>>();

    public static PooledNativeList<T> Get()
    {
        if (GetPerThreadCache().TryPop(out var retVal))
        {
            // A parked list was emptied by Dispose; it is reopened and its finalizer re-armed.
            Volatile.Write(ref retVal.isDisposed, 0);
            GC.ReRegisterForFinalize(retVal);
            return retVal;
        }

        return new PooledNativeList<T>();
    }

    public static PooledNativeList<T> Get(int minCapacity)
    {
        var retVal = Get();
        retVal.EnsureCapacity(minCapacity);
        return retVal;
    }

    public static PooledNativeList<T> Get(IEnumerable<T> items)
    {
        var retVal = Get();
        retVal.AddRange(items);
        return retVal;
    }

    /// <summary>
    /// A list of the items that <paramref name="items"/> has still to give.
    /// </summary>
    public static PooledNativeList<T> Get(IEnumerator<T> items)
    {
        var retVal = Get();
        retVal.AddRange(items);
        return retVal;
    }

    public static PooledNativeList<T> Get(IReadOnlyList<T> items)
    {
        return Get(items, 0, items.Count);
    }

    public static PooledNativeList<T> Get(IReadOnlyList<T> items, int startIndex, int length)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(startIndex);
        ArgumentOutOfRangeException.ThrowIfNegative(length);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(startIndex + length, items.Count, nameof(length));

        var retVal = Get();
        retVal.Count = length;
        for (int i = 0; i < length; ++i)
        {
            retVal.buffer[i] = items[startIndex + i];
        }

        return retVal;
    }

    public static PooledNativeList<T> Get(T[] items)
    {
        return Get((ReadOnlySpan<T>)items);
    }

    public static PooledNativeList<T> Get(T[] items, int startIndex, int length)
    {
        return Get(((ReadOnlySpan<T>)items).Slice(startIndex, length));
    }

    public static PooledNativeList<T> Get(ReadOnlySpan<T> items)
    {
        var retVal = Get();
        retVal.AddRange(items);
        return retVal;
    }

    private PooledNativeList()
    {
    }

    ~PooledNativeList()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        // Only the first caller flips the flag; a second Dispose, or the finalizer after Dispose,
        // does nothing.
        if (Interlocked.Exchange(ref this.isDisposed, 1) != 0)
        {
            return;
        }

        this.count = 0;

        if (disposing)
        {
            GC.SuppressFinalize(this);

            if ((nint)this.capacity * sizeof(T) > MaxCachedBufferBytes)
            {
                FreeBuffer();
            }

            var cache = GetPerThreadCache();
            if (cache.Count < MaxCachedPerThread)
            {
                cache.Push(this);
                return;
            }
        }

        FreeBuffer();
    }

    private void FreeBuffer()
    {
        if (this.buffer != null)
        {
            NativeMemory.Free(this.buffer);
            this.buffer = null;
        }

        this.capacity = 0;
    }

    public bool IsDisposed => Volatile.Read(in this.isDisposed) != 0;

    private void VerifyNotDisposed()
    {
        if (this.IsDisposed)
        {
            throw new ObjectDisposedException(nameof(PooledNativeList<T>));
        }
    }

    public int Capacity => this.capacity;

    /// <summary>
    /// Growing exposes uninitialized elements (native memory is not cleared), as with a list that
    /// is about to be written by index; shrinking drops the tail.
    /// </summary>
    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.count;

        set
        {
            ArgumentOutOfRangeException.ThrowIfNegative(value);
            EnsureCapacity(value);
            this.count = value;
        }
    }

    /// <summary>
    /// The address of the first element. It changes when the list grows.
    /// </summary>
    public T* Pointer => this.buffer;

    public Span<T> AsSpan() => new Span<T>(this.buffer, this.count);

    /// <summary>
    /// Lends the elements as an extent until the handle is disposed (or ReleaseExtent is called).
    /// Native memory does not move, so nothing is pinned; growing the list invalidates the extent.
    /// </summary>
    public ExtentPtrHandle<T> AcquireExtent()
    {
        VerifyNotDisposed();
        return new ExtentPtrHandle<T>(this, new ExtentPtr<T>(this.buffer, this.count));
    }

    public void ReleaseExtent()
    {
    }

    public T this[int index]
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            if ((uint)index >= (uint)this.count)
            {
                ExceptionUtil.ThrowIndexOutOfRangeException();
            }

            return this.buffer[index];
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            if ((uint)index >= (uint)this.count)
            {
                ExceptionUtil.ThrowIndexOutOfRangeException();
            }

            this.buffer[index] = value;
        }
    }

    public ref T GetElementRef(int index)
    {
        if ((uint)index >= (uint)this.count)
        {
            ExceptionUtil.ThrowIndexOutOfRangeException();
        }

        return ref this.buffer[index];
    }

    public void ModifyByRef<TActionByRef>(int index, TActionByRef modifyAction)
        where TActionByRef : struct, IActionByRef<T>
    {
        modifyAction.Invoke(ref GetElementRef(index));
    }

    public void EnsureCapacity(int minCapacity)
    {
        VerifyNotDisposed();

        if (minCapacity <= this.capacity)
        {
            return;
        }

        // Doubling keeps repeated Add at amortized constant cost.
        int newCapacity = (int)Math.Min(Math.Max((long)this.capacity * 2, Math.Max(minCapacity, MinGrowCapacity)), Array.MaxLength);
        Reallocate(newCapacity);
    }

    private void Reallocate(int newCapacity)
    {
        if (newCapacity == 0)
        {
            FreeBuffer();
            return;
        }

        this.buffer = (T*)NativeMemory.Realloc(this.buffer, (nuint)newCapacity * (nuint)sizeof(T));
        this.capacity = newCapacity;
    }

    public void TrimExcess()
    {
        VerifyNotDisposed();

        if (this.count < this.capacity)
        {
            Reallocate(this.count);
        }
    }

    public void Add(T item)
    {
        if (this.count == this.capacity)
        {
            EnsureCapacity(this.count + 1);
        }

        this.buffer[this.count] = item;
        ++this.count;
    }

    public void AddRange(ReadOnlySpan<T> items)
    {
        int oldCount = this.count;
        this.Count = oldCount + items.Length;
        items.CopyTo(new Span<T>(this.buffer + oldCount, items.Length));
    }

    public void AddRange(T[] items)
    {
        AddRange((ReadOnlySpan<T>)items);
    }

    /// <summary>
    /// Adds what the enumerator yields from its current position on; the enumerator is a type
    /// argument so that struct enumerators are not boxed.
    /// </summary>
    public void AddRange<TEnumerator>(TEnumerator enumerator)
        where TEnumerator : IEnumerator<T>
    {
        while (enumerator.MoveNext())
        {
            Add(enumerator.Current);
        }
    }

    public void AddRange(IEnumerable<T> items)
    {
        switch (items)
        {
            case T[] array:
                AddRange((ReadOnlySpan<T>)array);
                break;

            case PooledNativeList<T> nativeList:
                // Adding a list to itself reads the old elements only, so it doubles the list.
                AddRange(nativeList.AsSpan());
                break;

            case ICollection<T> collection:
                EnsureCapacity(this.count + collection.Count);
                foreach (T item in collection)
                {
                    Add(item);
                }
                break;

            default:
                foreach (T item in items)
                {
                    Add(item);
                }
                break;
        }
    }

    public void Clear()
    {
        this.count = 0;
    }

    public bool Contains(T item) => IndexOf(item) >= 0;

    public int IndexOf(T item)
    {
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < this.count; ++i)
        {
            if (comparer.Equals(this.buffer[i], item))
            {
                return i;
            }
        }

        return -1;
    }

    public void Insert(int index, T item)
    {
        if ((uint)index > (uint)this.count)
        {
            ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(index));
        }

        this.Count = this.count + 1;
        new Span<T>(this.buffer + index, this.count - 1 - index).CopyTo(new Span<T>(this.buffer + index + 1, this.count - 1 - index));
        this.buffer[index] = item;
    }

    public bool Remove(T item)
    {
        int index = IndexOf(item);
        if (index < 0)
        {
            return false;
        }

        RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        RemoveRange(index, 1);
    }

    public void RemoveRange(int startIndex, int count)
    {
        if (startIndex < 0 || count < 0 || startIndex > this.count - count)
        {
            ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(count));
        }

        int tail = this.count - (startIndex + count);
        new Span<T>(this.buffer + startIndex + count, tail).CopyTo(new Span<T>(this.buffer + startIndex, tail));
        this.count -= count;
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        AsSpan().CopyTo(array.AsSpan(arrayIndex));
    }

    public T[] ToArray() => AsSpan().ToArray();

    public MemoryHandle Pin(int elementIndex)
    {
        // Native memory does not move, so there is nothing to pin; the handle only carries the
        // address.
        if ((uint)elementIndex > (uint)this.count)
        {
            ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(elementIndex));
        }

        return new MemoryHandle(this.buffer + elementIndex, default, this);
    }

    public void Unpin()
    {
    }

    bool ICollection<T>.IsReadOnly => false;

    public IEnumerator<T> GetEnumerator() => new Enumerator(this);

    private sealed class Enumerator : IEnumerator<T>
    {
        private readonly PooledNativeList<T> list;
        private int index = -1;

        public Enumerator(PooledNativeList<T> list)
        {
            this.list = list;
        }

        public T Current => this.list[this.index];

        object IEnumerator.Current => this.Current;

        public bool MoveNext() => ++this.index < this.list.Count;

        public void Reset() => this.index = -1;

        public void Dispose()
        {
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
