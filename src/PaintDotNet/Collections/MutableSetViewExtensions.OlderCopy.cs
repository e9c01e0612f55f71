/*
 * Changes a mutable set view in place through Transform, with the new view computed by Except or
 * Union against the given set.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Collections
{
    internal static class MutableSetViewExtensions
    {
        public static void ExceptWith<T>(
            this IMutableSetView<T> view,
            ISetView<T> excludedItems)
        {
            // The check comes before Transform, so a null argument fails before the view is
            // touched.
            Validate.IsNotNull(excludedItems, nameof(excludedItems));

            view.Transform
            (
                v => v.Except(excludedItems)
            );
        }

        public static void UnionWith<T>(
            this IMutableSetView<T> view,
            ISetView<T> items)
        {
            Validate.IsNotNull(items, nameof(items));

            view.Transform
            (
                v => v.Union(items)
            );
        }
    }
}
