#nullable enable

namespace PaintDotNet.Collections;

/// <summary>
/// The overload that copies a rented array, apart so that the list builds while RentedArray&lt;T&gt;
/// does not.
/// </summary>
internal sealed partial class PooledNativeList<T>
{
    public static PooledNativeList<T> Get(in RentedArray<T> items)
    {
        return Get(items.Span);
    }
}
