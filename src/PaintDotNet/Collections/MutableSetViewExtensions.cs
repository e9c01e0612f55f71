/*
 * Expresses set-view edits as one Transform call each: ExceptWith removes the given items and
 * UnionWith adds them, after Validate.IsNotNull checks the argument.
 */
#nullable enable
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Collections;

internal static class MutableSetViewExtensions
{
    public static void ExceptWith<T>(this IMutableSetView<T> view, ISetView<T> excludedItems)
    {
        Validate.IsNotNull(excludedItems);

        view.Transform(view2 => view2.Except(excludedItems));
    }

    public static void UnionWith<T>(this IMutableSetView<T> view, ISetView<T> items)
    {
        Validate.IsNotNull(items);

        view.Transform(view2 => view2.Union(items));
    }
}
