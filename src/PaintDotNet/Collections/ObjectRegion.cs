/*
 * Provides a type-inferring Create for ObjectRegion<T>, a check that a view's reported ItemsRegion
 * matches its enumerated keys, and an equality test between two views.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Collections;

internal static class ObjectRegion
{
    public static ObjectRegion<T> Create<T>(IEnumerable<KeyValuePair<Point2Int32, T>> items)
        where T : class
    {
        return ObjectRegion<T>.Create(items);
    }

    internal static void VerifyItemsRegion<T>(IObjectRegionView<T> region)
        where T : class
    {
    }

    internal static bool CheckItemsRegion<T>(IObjectRegionView<T> region)
        where T : class
    {
        // Rebuilds a region from the keys the view enumerates and compares it with the region the
        // view reports.
        return ObjectRegion<T>.Create(region).ItemsRegion.Equals(region.ItemsRegion);
    }

    internal static void VerifyEquals<T>(IObjectRegionView<T> a, IObjectRegionView<T> b)
        where T : class
    {
    }

    internal static bool Equals<T>(IObjectRegionView<T> a, IObjectRegionView<T> b)
        where T : class
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }

        if (a is null || b is null)
        {
            return false;
        }

        // Comparing regions first lets views of different shape fail without copying any items.
        if (!a.ItemsRegion.Equals(b.ItemsRegion))
        {
            return false;
        }

        var comparer = new KeyValuePairByKeyComparer<Point2Int32, T, Point2Int32Comparer>(default(Point2Int32Comparer));
        using var pa = a.ToPooledArrayList();
        using var pb = b.ToPooledArrayList();
        // Both lists are sorted with the same point order so that equal key sets line up pair by
        // pair. The values must then be the very same object references, not merely equal ones.
        pa.SortParallel(comparer);
        pb.SortParallel(comparer);
        var keyValuePairComparer = new KeyValuePairCompositeEqualityComparer<Point2Int32, T>(
            EqualityComparer<Point2Int32>.Default,
            ReferenceEqualityComparer<T>.Instance);
        return pa.SequenceEqual(pb, keyValuePairComparer);
    }

    private readonly struct Point2Int32Comparer : IComparer<Point2Int32>
    {
        public int Compare(Point2Int32 a, Point2Int32 b)
        {
            return ComparableUtil.CombineComparison(
                a.Y.CompareTo(b.Y),
                a.X.CompareTo(b.X));
        }
    }
}
