using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

// The optional abilities of lists and collections, each asked for on its own (CollectionExtensions
// tests for them and falls back to item-by-item work when a collection lacks one).

internal interface ICollectionAddRange<T>
{
    void AddRange(IEnumerable<T> items);
}

internal interface ICollectionAddRangeSpan<T>
{
    void AddRange(ReadOnlySpan<T> items);
}

/// <summary>Gives back the spare capacity of the collection.</summary>
internal interface ICollectionTrimExcess
{
    void TrimExcess();
}

internal interface IListCapacity
{
    int Capacity { get; }
}

internal interface IListEnsureCapacity
{
    void EnsureCapacity(int minCapacity);
}

internal interface IListRemoveRange
{
    void RemoveRange(int startIndex, int count);
}

/// <summary>A list whose count can be set: growing adds default items, shrinking drops the last ones.</summary>
internal interface IListSetCount
{
    int Count { get; set; }
}

internal interface IEnumerableToArray<T>
{
    T[] ToArray();
}

/// <summary>A list whose element at an index can be changed in place, through a reference to it.</summary>
internal interface IListModifyElementByRef<T>
{
    void ModifyByRef<TActionByRef>(int index, TActionByRef modifyAction)
        where TActionByRef : struct, PaintDotNet.Functional.IActionByRef<T>;
}
