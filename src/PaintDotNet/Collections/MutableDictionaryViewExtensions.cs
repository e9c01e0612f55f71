/*
 * Expresses edits of a mutable dictionary view as one Transform call each; the callback receives
 * the current view and returns its replacement. ExceptWith and IntersectWith drop or keep entries
 * by key, and SetItems passes the given items to Override on the current view. The snapshot
 * helpers use closure variables to record the view passed into the callback and the one it
 * returns, so callers can read the state before and after the change.
 */
#nullable enable
namespace PaintDotNet.Collections;

internal static class MutableDictionaryViewExtensions
{
    public static void ExceptWith<TKey, TValue>(
        this IMutableDictionaryView<TKey, TValue> view,
        ISetView<TKey> removedKeys)
    {
        view.Transform(view2 => view2.Except(removedKeys));
    }

    public static void IntersectWith<TKey, TValue>(
        this IMutableDictionaryView<TKey, TValue> view,
        ISetView<TKey> keptKeys)
    {
        view.Transform(view2 => view2.Intersect(keptKeys));
    }

    public static void SetItems<TKey, TValue>(
        this IMutableDictionaryView<TKey, TValue> view,
        IDictionaryView<TKey, TValue> items)
    {
        view.Transform(view2 => view2.Override(items));
    }

    public static IDictionaryView<TKey, TValue> GetSnapshotAndTransform<TKey, TValue>(
        this IMutableDictionaryView<TKey, TValue> view,
        Func<IDictionaryView<TKey, TValue>, IDictionaryView<TKey, TValue>> newViewGenerator)
    {
        IDictionaryView<TKey, TValue>? snapshotBefore = null;

        view.Transform(currentView =>
        {
            snapshotBefore = currentView;
            return newViewGenerator(currentView);
        });

        // Holds the view most recently passed to the callback; if the callback ran more than once,
        // only the last call's input is returned.
        return snapshotBefore!;
    }

    public static void TransformAndGetSnapshots<TKey, TValue>(
        this IMutableDictionaryView<TKey, TValue> view,
        Func<IDictionaryView<TKey, TValue>, IDictionaryView<TKey, TValue>> newViewGenerator,
        out IDictionaryView<TKey, TValue> snapshotBefore,
        out IDictionaryView<TKey, TValue> snapshotAfter)
    {
        IDictionaryView<TKey, TValue>? snapshotBefore0 = null;
        IDictionaryView<TKey, TValue>? snapshotAfter0 = null;

        view.Transform(currentView =>
        {
            snapshotBefore0 = currentView;
            // The assignment both records the generated view and returns it, so the after snapshot
            // is the very view handed back to Transform.
            return snapshotAfter0 = newViewGenerator(currentView);
        });

        snapshotBefore = snapshotBefore0!;
        snapshotAfter = snapshotAfter0!;
    }
}
