#nullable enable

namespace PaintDotNet.Collections;

/// <summary>
/// The capability contracts of PaintDotNet.Collections, which the struct view answers by forwarding
/// to its list (the members are in the main file). Apart, so that the view builds before those
/// contracts do.
/// </summary>
internal readonly partial struct PooledNativeListStruct<T>
    : IEnumerableToArray<T>,
      ICollectionAddRange<T>,
      ICollectionAddRangeSpan<T>,
      ICollectionTrimExcess,
      IListCapacity,
      IListEnsureCapacity,
      IListRemoveRange,
      IListSetCount
{
}
