using PaintDotNet.Functional;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#nullable enable

namespace PaintDotNet.Collections;

/// <summary>
/// A struct view of a <see cref="PooledNativeList{T}"/>, so generic list algorithms constrained to
/// struct list types call its members directly instead of through the interfaces. It owns nothing:
/// the list is disposed through <see cref="Source"/>.
/// </summary>
internal readonly partial struct PooledNativeListStruct<T>
    : IList<T>,
      IReadOnlyList<T>
    where T : unmanaged
{
    private readonly PooledNativeList<T> source;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PooledNativeListStruct(PooledNativeList<T> source)
    {
        this.source = source;
    }

    public PooledNativeList<T> Source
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

    public int Capacity => this.source.Capacity;

    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.source.Count;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.source.Count = value;
    }

    public bool IsReadOnly => false;

    public void Add(T item) => this.source.Add(item);

    public void AddRange(IEnumerable<T> items) => this.source.AddRange(items);

    public void AddRange(ReadOnlySpan<T> items) => this.source.AddRange(items);

    public void Clear() => this.source.Clear();

    public bool Contains(T item) => this.source.Contains(item);

    public void CopyTo(T[] array, int arrayIndex) => this.source.CopyTo(array, arrayIndex);

    public void EnsureCapacity(int minCapacity) => this.source.EnsureCapacity(minCapacity);

    public int IndexOf(T item) => this.source.IndexOf(item);

    public void Insert(int index, T item) => this.source.Insert(index, item);

    public void ModifyByRef<TActionByRef>(int index, TActionByRef modifyAction)
        where TActionByRef : struct, IActionByRef<T>
        => this.source.ModifyByRef(index, modifyAction);

    public bool Remove(T item) => this.source.Remove(item);

    public void RemoveAt(int index) => this.source.RemoveAt(index);

    public void RemoveRange(int startIndex, int count) => this.source.RemoveRange(startIndex, count);

    public T[] ToArray() => this.source.ToArray();

    public void TrimExcess() => this.source.TrimExcess();

    public IEnumerator<T> GetEnumerator() => this.source.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
}
