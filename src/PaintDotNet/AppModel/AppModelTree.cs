/*
 * Tracks app-model tree roots and walks their trees to run an action on every element. Registered
 * roots are held as weak references in a list guarded by one lock; dead entries are pruned lazily
 * while scanning. Each element can also have "shadow children" stored in a weak-keyed table, and
 * these join the real children found through WinForms controls, tool strip items, hierarchical
 * objects and IAppModelElement. Broadcast walks each tree depth-first, running on the caller's
 * thread when the root allows access and posting to the root otherwise. Both traversals keep a
 * visited set, so cycles and shared children yield each element only once.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace PaintDotNet.AppModel;

internal static class AppModelTree
{
    /// <summary>
    /// Guards rootElementsList only; each shadow-children list is locked on itself instead.
    /// </summary>
    private static readonly Lock sync = new();
    /// <summary>
    /// Weak references mean registration never keeps a root alive; entries whose target was
    /// collected are removed during UnregisterRoot and IsRootRegistered scans.
    /// </summary>
    private static readonly SnapshottableList<WeakReference<IAppModelTreeRoot>> rootElementsList = [];

    // keeping things weak and cleaning up later allows us to avoid events / listeners / unsubscribing etc.
    private static readonly ConditionalWeakTable<object, SnapshottableList<object>> elementToShadowChildrenMap = [];

    public static void RegisterRoot(IAppModelTreeRoot rootElement)
    {
        using (sync.EnterScope())
        {
            // The check and the Add happen while the lock is held, so two concurrent registrations
            // of the same root cannot both add it.
            if (!IsRootRegistered(rootElement))
            {
                rootElementsList.Add(new WeakReference<IAppModelTreeRoot>(rootElement));
            }
        }
    }

    public static void UnregisterRoot(IAppModelTreeRoot rootElement)
    {
        using (sync.EnterScope())
        {
            // Scans backwards so RemoveAt does not shift indices that are still to be visited.
            for (int i = rootElementsList.Count - 1; i >= 0; --i)
            {
                var weakRef = rootElementsList[i];
                if (!weakRef.TryGetTarget(out var target))
                {
                    rootElementsList.RemoveAt(i);
                }
                else if (ReferenceEquals(rootElement, target))
                {
                    rootElementsList.RemoveAt(i);
                    // Stops at the first match; RegisterRoot never adds a duplicate, so there is
                    // at most one.
                    return;
                }
            }
        }
    }

    public static bool IsRootRegistered(IAppModelTreeRoot element)
    {
        using (sync.EnterScope())
        {
            // Even a read-only query prunes dead entries it passes, up to the point where it finds
            // a match.
            for (int i = rootElementsList.Count - 1; i >= 0; --i)
            {
                var weakRef = rootElementsList[i];
                if (!weakRef.TryGetTarget(out var target))
                {
                    rootElementsList.RemoveAt(i);
                }
                else if (ReferenceEquals(element, target))
                {
                    return true;
                }
            }
        }

        // Also returned when the root's weak reference has already been cleared.
        return false;
    }

    public static IEnumerable<IAppModelTreeRoot> GetRootElements()
    {
        IReadOnlyList<WeakReference<IAppModelTreeRoot>> weakElements;

        using (sync.EnterScope())
        {
            // The snapshot is taken under the lock and enumerated after it is released, so the
            // lock is never held while callers consume results.
            weakElements = rootElementsList.GetSnapshot();
        }

        // Filtering is lazy, so a root is checked for collection and disposal only when the
        // enumerator reaches it.
        return EnumerateRootElements(weakElements);
    }

    private static IEnumerable<IAppModelTreeRoot> EnumerateRootElements(IReadOnlyList<WeakReference<IAppModelTreeRoot>> weakElements)
    {
        foreach (var weakRef in weakElements)
        {
            // Dead and disposed roots are skipped here, not removed from the list.
            if (weakRef.TryGetTarget(out var target) &&
                !target.IsDisposed)
            {
                yield return target;
            }
        }
    }

    public static void AddShadowChild(object element, object shadowChild)
    {
        // On first use this creates an empty list for the element; the entry is dropped when the
        // element itself is collected. A null element throws from the table.
        var children = elementToShadowChildrenMap.GetOrCreateValue(element!);

        // Locking the per-element list rather than sync keeps unrelated elements from contending.
        // Add does not check for duplicates; the traversals' visited sets hide a repeated child.
        lock (children)
        {
            children.Add(shadowChild);
        }
    }

    public static bool RemoveShadowChild(object element, object shadowChild)
    {
        if (elementToShadowChildrenMap.TryGetValue(element!, out var children))
        {
            lock (children)
            {
                // Returns false if the element never had shadow children or this child is not in
                // its list.
                return children.Remove(shadowChild);
            }
        }
        else
        {
            return false;
        }
    }

    private static IEnumerable<object> EnumerateShadowChildren(object element)
    {
        if (elementToShadowChildrenMap.TryGetValue(element!, out var children))
        {
            IEnumerable<object> result;

            lock (children)
            {
                // Snapshot under the list's lock, so the caller enumerates without holding it.
                result = children.GetSnapshot();
            }

            return result;
        }
        else
        {
            return [];
        }
    }

    /// <summary>
    /// Dispatch for a root may be posted, so the action can still be running, or not yet started,
    /// after this returns.
    /// </summary>
    public static void Broadcast(Action<object> action)
    {
        foreach (var rootElement in GetRootElements())
        {
            Broadcast(rootElement, action);
        }
    }

    public static void Broadcast(IAppModelTreeRoot rootElement, Action<object> action)
    {
        BroadcastAppModelTreeRootImpl(rootElement, action);
    }

    /// <summary>
    /// Roots go through the thread-access check; any other object is walked directly on the calling
    /// thread.
    /// </summary>
    public static void Broadcast(object rootElement, Action<object> action)
    {
        if (rootElement is IAppModelTreeRoot root)
        {
            BroadcastAppModelTreeRootImpl(root, action);
        }
        else
        {
            BroadcastObjectImpl(rootElement, action);
        }
    }

    private static void BroadcastAppModelTreeRootImpl(IAppModelTreeRoot rootElement, Action<object> action)
    {
        // With access, the walk runs synchronously. Otherwise it is handed to the root's Post and
        // runs later, so exceptions from the action do not reach this caller.
        if (rootElement.CheckAccess())
        {
            BroadcastObjectImpl(rootElement, action);
        }
        else
        {
            rootElement.Post(()
                => BroadcastObjectImpl(rootElement, action));
        }
    }

    /// <summary>
    /// Broadcast an action (typically an event) to every element of a tree, in a depth-first order.
    /// </summary>
    /// <remarks>
    /// Each element is visited at most once.
    /// </remarks>
    /// <param name="rootElement">The element at the root, or "top", of the tree.</param>
    /// <param name="action">The action to perform on each element in the tree.</param>
    private static void BroadcastObjectImpl(object rootElement, Action<object> action)
    {
        using var scope = Systrace.BeginEvent("AppModelTree.BroadcastObjectImpl");

        int count = 0;

        // The root itself is the first element the action sees.
        foreach (var element in EnumerateTreeDepthFirst(rootElement))
        {
            action(element);
            ++count;
        }
    }

    public static IEnumerable<object> EnumerateTreeDepthFirst(object element, bool includeElement = true)
    {
        // The visited set dedupes with the elements' own Equals and GetHashCode, which stops
        // cycles and repeated shared children.
        HashSet<object> visited = [];
        Stack<object> stack = [];

        if (includeElement)
        {
            stack.Push(element);
        }
        else
        {
            // Without includeElement only the children are seeded; the element itself can still be
            // yielded if one of its descendants lists it as a child.
            stack.PushRange(EnumerateChildren(element));
        }

        while (stack.TryPop(out var e))
        {
            // Deduping happens at pop time, so duplicates may sit on the stack, but each is
            // yielded once.
            if (visited.Add(e))
            {
                yield return e;
                // Children are read after the yield, so changes the caller makes to e's children
                // while handling it are picked up. The stack's LIFO order finishes one child's
                // subtree before moving on to its siblings.
                stack.PushRange(EnumerateChildren(e));
            }
        }
    }

    public static IEnumerable<object> EnumerateTreeBreadthFirst(object element, bool includeElement = true)
    {
        HashSet<object> visited = [];
        Deque<object> queue = [];

        if (includeElement)
        {
            queue.Enqueue(element);
        }
        else
        {
            queue.EnqueueRange(EnumerateChildren(element));
        }

        // The queue version of the same walk visits level by level, with the same dedupe rule.
        while (queue.TryDequeue(out var e))
        {
            if (!visited.Add(e))
            {
                continue;
            }

            yield return e;
            queue.EnqueueRange(EnumerateChildren(e));
        }
    }

    public static IEnumerable<object?> EnumerateChildren(object element)
    {
        return EnumerateChildrenImpl(element);

        static IEnumerable<object?> EnumerateChildrenImpl(object element)
        {
            // The type checks are not exclusive, so an element matching several of them yields
            // children from each. For example, a ToolStrip is also a Control, so it yields both
            // its Controls and its Items.
            if (element is Control control)
            {
                foreach (var child in control.Controls)
                {
                    yield return child;
                }
            }

            if (element is ToolStrip toolStrip)
            {
                foreach (ToolStripItem child in toolStrip.Items)
                {
                    yield return child;
                }
            }

            if (element is ToolStripControlHost controlHost)
            {
                yield return controlHost.Control;
            }

            if (element is ToolStripDropDownItem dropDownItem)
            {
                foreach (var child in dropDownItem.DropDownItems)
                {
                    yield return child;
                }
            }

            if (element is PaintDotNet.ObjectModel.HierarchicalObject ho)
            {
                // The using disposes the enumerator even if the consumer stops iterating early.
                using var childrenEnumerator = ho.GetHierarchyChildrenEnumerator();
                while (childrenEnumerator.MoveNext())
                {
                    yield return childrenEnumerator.Current;
                }
            }

            if (element is IAppModelElement ame)
            {
                foreach (var child in ame.GetAppModelChildren())
                {
                    yield return child;
                }
            }

            // Shadow children always come after the element's real children.
            var shadowChildren = EnumerateShadowChildren(element!);

            // The loop is skipped only when the count can be read without enumerating and is zero;
            // an unknown count is enumerated anyway.
            if (!shadowChildren.TryGetNonEnumeratedCount2(out int shadowChildrenCount) || shadowChildrenCount > 0)
            {
                foreach (var shadowChild in shadowChildren)
                {
                    yield return shadowChild;
                }
            }
        }
    }
}
