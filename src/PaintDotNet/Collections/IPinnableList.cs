using System.Buffers;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>A read-only list kept in one block of memory, which can be pinned or seen as a span.</summary>
internal interface IPinnableReadOnlyList<T>
    : IReadOnlyList<T>,
      IReadOnlySpannable<T>,
      IPinnable
{
}

/// <summary>A list kept in one block of memory, which can be pinned or seen as a span.</summary>
internal interface IPinnableList<T>
    : IList<T>,
      IPinnableReadOnlyList<T>,
      ISpannable<T>
{
    new int Count { get; }

    new T this[int index] { get; set; }

    new SpanHandle<T> AcquireSpan();

    new void ReleaseSpan();
}

/// <summary>A pinnable list backed by an array that can be lent out whole.</summary>
internal interface IArrayList<T>
    : IPinnableList<T>,
      IArrayOwner<T>,
      IListSetCount,
      IListCapacity,
      IListEnsureCapacity,
      IListRemoveRange,
      ICollectionAddRangeSpan<T>,
      ICollectionTrimExcess,
      IEnumerableToArray<T>
{
    new int Count { get; set; }
}

/// <summary>
/// A list whose storage is rented from a pool and given back when the list is disposed.
/// </summary>
internal interface IPooledList<T>
    : IPinnableList<T>,
      IDisposable,
      IListSetCount,
      IListCapacity,
      IListEnsureCapacity,
      IListRemoveRange,
      ICollectionAddRangeSpan<T>,
      ICollectionTrimExcess,
      IEnumerableToArray<T>
{
    new int Count { get; set; }
}
