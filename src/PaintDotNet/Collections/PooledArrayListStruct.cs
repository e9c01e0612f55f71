/*
 * Wraps a PooledArrayList<T> reference in a readonly struct so it can be used through list
 * interfaces, including the capacity, range, by-ref and set-count ones, and every member forwards
 * straight to the wrapped list. Copies of the struct share that single list, so a change made
 * through any copy is seen by all. The struct has no Dispose, so it never returns the list to the
 * pool.
 */
using PaintDotNet.Functional;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

internal readonly struct PooledArrayListStruct<T>
    : IList<T>,
      IReadOnlyList<T>,
      IEnumerableToArray<T>,
      ICollectionAddRange<T>,
      ICollectionAddRangeSpan<T>,
      ICollectionTrimExcess,
      IListCapacity,
      IListEnsureCapacity,
      IListModifyElementByRef<T>,
      IListRemoveRange,
      IListSetCount
{
    /// <summary>
    /// The only field; on a default instance it is null, so any member call throws
    /// NullReferenceException.
    /// </summary>
    private readonly PooledArrayList<T> source;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PooledArrayListStruct(PooledArrayList<T> source)
    {
        this.source = source;
    }

    public PooledArrayList<T> Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.source;
    }

    public T this[int index]
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.source[index];
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.source[index] = value;
    }

    public int Capacity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.source.Capacity;
    }

    /// <summary>
    /// Setting forwards to the list's Count setter, which grows capacity or clears vacated slots.
    /// </summary>
    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.source.Count;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.source.Count = value;
    }

    /// <summary>
    /// Always false, since the wrapped list accepts writes.
    /// </summary>
    public bool IsReadOnly
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Add(T item) => this.source.Add(item);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddRange(IEnumerable<T> items) => this.source.AddRange(items);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddRange(ReadOnlySpan<T> items) => this.source.AddRange(items);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear() => this.source.Clear();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Contains(T item) => this.source.Contains(item);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyTo(T[] array, int arrayIndex) => this.source.CopyTo(array, arrayIndex);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EnsureCapacity(int minCapacity) => this.source.EnsureCapacity(minCapacity);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int IndexOf(T item) => this.source.IndexOf(item);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Insert(int index, T item) => this.source.Insert(index, item);

    /// <summary>
    /// The struct constraint is passed through, so the action stays unboxed all the way to the
    /// element access.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ModifyByRef<TActionByRef>(int index, TActionByRef modifyAction)
        where TActionByRef : struct, IActionByRef<T>
        => this.source.ModifyByRef(index, modifyAction);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Remove(T item) => this.source.Remove(item);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemoveAt(int index) => this.source.RemoveAt(index);

    /// <summary>
    /// Range validation happens in the wrapped list, which throws ArgumentOutOfRangeException for a
    /// bad range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemoveRange(int startIndex, int count) => this.source.RemoveRange(startIndex, count);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public T[] ToArray() => this.source.ToArray();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void TrimExcess() => this.source.TrimExcess();

    /// <summary>
    /// Returns the list's struct enumerator, so foreach over this struct needs no allocation; the
    /// interface versions below box it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PooledArrayList<T>.Enumerator GetEnumerator() => this.source.GetEnumerator();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IEnumerator<T> IEnumerable<T>.GetEnumerator() => this.GetEnumerator();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
}
