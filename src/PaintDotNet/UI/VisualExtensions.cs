/*
 * Extension methods for walking the visual tree. They find the root of a tree and look up the
 * nearest matching ancestor. They also enumerate descendants breadth-first or depth-first, in
 * top-down or bottom-up order. A predicate decides which visuals have their children expanded,
 * which lets callers prune subtrees. The public entry points validate their arguments eagerly and
 * then return lazy iterators, so the tree is read only as the result is consumed.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace PaintDotNet.UI
{
    internal static class VisualExtensions
    {
        public static Visual RootVisual(this Visual visual)
        {
            Validate.IsNotNull(visual, nameof(visual));

            // A connected visual gets its presentation source's root; a detached one falls back to
            // climbing VisualParent to the topmost ancestor, which may be the visual itself.
            var presentationSource = PresentationSource.FromVisual(visual);
            if (presentationSource is not null)
            {
                return presentationSource.RootVisual;
            }

            var parent = visual.VisualParent;
            while (parent is not null)
            {
                visual = parent;
                parent = visual.VisualParent;
            }

            return visual;
        }

        internal static IEnumerable<T> EnumerateFirstLevelChildren<T>(
            this Visual visual,
            VisualTreeEnumerationOrder order = VisualTreeEnumerationOrder.BreadthFirst)
            where T : Visual
        {
            // Children are expanded for the start visual and for any visual that is not a T, so
            // descent stops at each T. For a tree root → panel → button(T) → inner button(T), only
            // the outer button is yielded; the final Where drops the start visual even when it is
            // a T.
            return visual.EnumerateVisualTree(order, v => v == visual || v is not T)
                         .OfType<T>()
                         .Where(t => visual != t);
        }

        public static IEnumerable<Visual> EnumerateVisualTree(
            this Visual visual,
            VisualTreeEnumerationOrder order = VisualTreeEnumerationOrder.BreadthFirst)
        {
            return visual.EnumerateVisualTree(order, v => true);
        }

        internal static IEnumerable<Visual> EnumerateVisualTree(
            this Visual visual,
            VisualTreeEnumerationOrder order,
            Func<Visual, bool> enumChildrenPredicate)
        {
            // This method is not an iterator, so bad arguments throw at the call rather than on
            // the first MoveNext of the returned sequence.
            Validate.Begin()
                    .IsNotNull(visual, nameof(visual))
                    .IsNotNull(enumChildrenPredicate, nameof(enumChildrenPredicate))
                    .Check();

            if (order is not VisualTreeEnumerationOrder.BreadthFirst
                && order is not VisualTreeEnumerationOrder.DepthFirstTopDown
                && order is not VisualTreeEnumerationOrder.DepthFirstBottomUp)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(order, nameof(order));
            }

            if (order == VisualTreeEnumerationOrder.BreadthFirst)
            {
                return EnumerateVisualTreeBreadthFirst(visual, enumChildrenPredicate);
            }
            else
            {
                bool topDown = order == VisualTreeEnumerationOrder.DepthFirstTopDown;
                return EnumerateVisualTreeDepthFirst(visual, topDown, enumChildrenPredicate);
            }
        }

        private static IEnumerable<Visual> EnumerateVisualTreeBreadthFirst(Visual visual, Func<Visual, bool> enumChildrenPredicate)
        {
            // Despite its name, the Deque is used in queue order through Enqueue and Dequeue,
            // which gives the level-by-level order.
            var stack = new Deque<Visual>();
            stack.Enqueue(visual);

            while (stack.Any())
            {
                var element = stack.Dequeue();

                // Each visual is yielded before the predicate runs, so a rejected visual still
                // appears and only its children are skipped.
                yield return element;

                if (enumChildrenPredicate(element))
                {
                    using (var visualChildren = element.GetVisualChildrenEnumerator())
                    {
                        while (visualChildren.MoveNext())
                        {
                            var child = visualChildren.Current;
                            stack.Enqueue(child);
                        }
                    }
                }
            }
        }

        private static IEnumerable<Visual> EnumerateVisualTreeDepthFirst(Visual visual, bool topDown, Func<Visual, bool> enumChildrenPredicate)
        {
            // With topDown set, a parent comes before its descendants (pre-order); otherwise it
            // comes after them (post-order).
            if (topDown)
            {
                yield return visual;
            }

            if (enumChildrenPredicate(visual))
            {
                using (var visualChildren = visual.GetVisualChildrenEnumerator())
                {
                    while (visualChildren.MoveNext())
                    {
                        var visualChild = visualChildren.Current;

                        // The recursion nests one iterator per tree level, so work per yielded
                        // item grows with depth.
                        foreach (var descendant in EnumerateVisualTreeDepthFirst(visualChild, topDown, enumChildrenPredicate))
                        {
                            yield return descendant;
                        }
                    }
                }
            }

            if (!topDown)
            {
                yield return visual;
            }
        }

        public static TVisual? TryFindVisualAncestor<TVisual>(this Visual visual)
            where TVisual : Visual
        {
            return visual.TryFindVisualAncestor<TVisual>(v => true);
        }

        /// <summary>
        /// The search starts at the parent, so the visual itself is never returned; the nearest
        /// match wins. The predicate only sees ancestors that are already of type TVisual.
        /// </summary>
        public static TVisual? TryFindVisualAncestor<TVisual>(this Visual visual, Func<TVisual, bool> predicate)
            where TVisual : Visual
        {
            Validate.Begin()
                    .IsNotNull(visual, nameof(visual))
                    .IsNotNull(predicate, nameof(predicate))
                    .Check();

            var parent = visual.VisualParent;
            while (parent is not null)
            {
                if (parent is TVisual tparent && predicate(tparent))
                {
                    return tparent;
                }

                parent = parent.VisualParent;
            }

            return null;
        }

        /// <summary>
        /// Same walk as the generic overload, but the predicate sees every ancestor, and the first
        /// one it accepts is returned, or null at the root.
        /// </summary>
        public static Visual? TryFindVisualAncestor(this Visual visual, Func<Visual, bool> predicate)
        {
            Validate.Begin()
                    .IsNotNull(visual, nameof(visual))
                    .IsNotNull(predicate, nameof(predicate))
                    .Check();

            var parent = visual.VisualParent;
            while (parent is not null)
            {
                if (predicate(parent))
                {
                    return parent;
                }

                parent = parent.VisualParent;
            }

            return null;
        }
    }
}
