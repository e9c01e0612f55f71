/*
 * Changes a mutable dictionary view in place by handing Transform a function from the current view
 * to a new one. The set-like operations build that function from Except, Intersect or Override.
 * The snapshot methods also capture the view that the function received and, in one case, the view
 * it produced, so callers can see the state before and after the change.
 */
using System;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Collections
{
    internal static class MutableDictionaryViewExtensions
    {
        public static void ExceptWith<TKey, TValue>(
            this IMutableDictionaryView<TKey, TValue> view,
            ISetView<TKey> removedKeys)
        {
            // Only the argument is checked here; the work itself happens inside Transform.
            Validate.IsNotNull(removedKeys, nameof(removedKeys));

            view.Transform
            (
                v => v.Except(removedKeys)
            );
        }

        public static void IntersectWith<TKey, TValue>(
            this IMutableDictionaryView<TKey, TValue> view,
            ISetView<TKey> keptKeys)
        {
            // IntersectWith keeps only entries whose keys are in keptKeys, which is the mirror of
            // ExceptWith.
            Validate.IsNotNull(keptKeys, nameof(keptKeys));

            view.Transform
            (
                v => v.Intersect(keptKeys)
            );
        }

        public static void SetItems<TKey, TValue>(
            this IMutableDictionaryView<TKey, TValue> view,
            IDictionaryView<TKey, TValue> items)
        {
            // Override merges items on top of the current view, so entries in items replace
            // existing entries with the same key.
            Validate.IsNotNull(items, nameof(items));

            view.Transform
            (
                v => v.Override(items)
            );
        }

        public static IDictionaryView<TKey, TValue> GetSnapshotAndTransform<TKey, TValue>(
            this IMutableDictionaryView<TKey, TValue> view,
            Func<IDictionaryView<TKey, TValue>, IDictionaryView<TKey, TValue>> newViewGenerator)
        {
            // The lambda writes this captured variable, and the value returned is whatever view
            // the generator was last given. If Transform calls the lambda more than once, each
            // call overwrites the earlier one.
            IDictionaryView<TKey, TValue>? snapshotBefore = null;

            view.Transform(
                currentView =>
                {
                    snapshotBefore = currentView;
                    return newViewGenerator(currentView);
                });

            // No data races should be possible or else the C# language and Transform have a bug.
            return snapshotBefore!;
        }

#pragma warning disable CA1720 // Identifier contains type name
        public static void TransformAndGetSnapshots<TKey, TValue>(
            this IMutableDictionaryView<TKey, TValue> view,
            Func<IDictionaryView<TKey, TValue>, IDictionaryView<TKey, TValue>> newViewGenerator,
            out IDictionaryView<TKey, TValue> snapshotBefore,
            out IDictionaryView<TKey, TValue> snapshotAfter)
#pragma warning restore CA1720 // Identifier contains type name
        {
            // Unlike GetSnapshotAndTransform, this method rejects a null generator before
            // Transform is called.
            Validate.IsNotNull(newViewGenerator, nameof(newViewGenerator));

            IDictionaryView<TKey, TValue>? snapshotBefore0 = null;
            IDictionaryView<TKey, TValue>? snapshotAfter0 = null;

            view.Transform(
                currentView =>
                {
                    snapshotBefore0 = currentView;
                    // The result is stored before it is returned, so snapshotAfter is the exact
                    // view passed back to Transform from that invocation.
                    snapshotAfter0 = newViewGenerator(currentView);
                    return snapshotAfter0;
                });

            // No data races should be possible or else the C# language and Transform have a bug.
            snapshotBefore = snapshotBefore0!;
            snapshotAfter = snapshotAfter0!;
        }
    }
}
