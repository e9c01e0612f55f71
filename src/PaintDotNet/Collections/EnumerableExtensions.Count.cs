using System.Collections;

namespace PaintDotNet.Collections;

internal static partial class EnumerableExtensions
{
    /// <summary>
    /// Like Enumerable.TryGetNonEnumeratedCount, and also answers for read-only collections
    /// (snapshots and other IReadOnlyCollection&lt;T&gt; that are not ICollection&lt;T&gt;):
    /// the count when it can be had without enumerating, otherwise false.
    /// </summary>
    public static bool TryGetNonEnumeratedCount2<T>(this IEnumerable<T> source, out int count)
    {
        ArgumentNullException.ThrowIfNull(source);

        switch (source)
        {
            case ICollection<T> collectionT:
                count = collectionT.Count;
                return true;

            case IReadOnlyCollection<T> readOnlyCollection:
                count = readOnlyCollection.Count;
                return true;

            case ICollection collection:
                count = collection.Count;
                return true;

            default:
                return source.TryGetNonEnumeratedCount(out count);
        }
    }
}
