/*
 * Lazy set-view queries and a mutable builder for them. Except, Intersect, Union and Where wrap a
 * base view in query objects that answer Contains and enumeration on demand from their inputs.
 * ToSetViewBuilder records edits as two hash sets, added and removed, layered over an unchanged
 * base view. Its ToSetView turns those layers into a ChainedView snapshot and starts new empty
 * layers over that snapshot. ToFlattened copies a view into a hash set when the view has no
 * flattening of its own. SetWrapperHelpers sends ISet-style comparisons to whichever set interface
 * the self object implements, and otherwise builds a HashSet and caches it.
 */
using System.Collections;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

internal static class SetViewExtensions
{
    /// <summary>
    /// Reads go through chainedQuery, which combines the base with the two edit sets, so Contains
    /// and enumeration see each edit at once without copying the base.
    /// </summary>
    private sealed class ChainedViewBuilder<T>
        : ISetViewBuilder<T>
    {
        private ISetView<T> baseView;
        /// <summary>
        /// An item is in at most one of addedItems and removedItems, because Add removes it from
        /// removedItems and Remove removes it from addedItems.
        /// </summary>
        private HashSet<T> addedItems;
        private HashSet<T> removedItems;
        /// <summary>
        /// Must be rebuilt whenever baseView or either hash set instance is replaced, as Clear and
        /// ToSetView do.
        /// </summary>
        private ISetView<T> chainedQuery;

        public ChainedViewBuilder(ISetView<T> baseView)
        {
            this.baseView = baseView;
            // Both edit sets use the base view's comparer so that membership matches the base's
            // idea of equality.
            this.addedItems = new HashSet<T>(this.baseView.Comparer);
            this.removedItems = new HashSet<T>(this.baseView.Comparer);
            InitializeChainedQuery();
        }

        [MemberNotNull(nameof(chainedQuery))]
        private void InitializeChainedQuery()
        {
            // Example: with base {a, b}, Remove(b) then Add(c) leaves removed {b} and added {c},
            // and enumeration yields a, then c.
            this.chainedQuery = this.baseView.Except(this.removedItems.ToSetView()).Union(this.addedItems.ToSetView());
        }

        public IEqualityComparer<T> Comparer => this.baseView.Comparer;

        public bool IsModified { get; private set; }

        public bool Add(T item)
        {
            // The flag is set even when the call changes nothing, such as adding an item that is
            // already present.
            this.IsModified = true;

            // The check runs against the combined view, so an item the base already holds is never
            // recorded in addedItems.
            if (this.chainedQuery.Contains(item))
            {
                return false;
            }

            this.addedItems.Add(item);
            // Drops any pending removal so the item shows again, which keeps the two edit sets
            // disjoint.
            this.removedItems.Remove(item);

            return true;
        }

        public void Clear()
        {
            this.IsModified = true;
            // Swaps in an empty view with the same comparer instead of recording every base item
            // as removed.
            this.baseView = SetView.Create<T>(this.baseView.Comparer);
            this.addedItems.Clear();
            this.removedItems.Clear();
            // Needed because chainedQuery still refers to the old base view.
            InitializeChainedQuery();
        }

        public bool Contains(T item)
            => this.chainedQuery.Contains(item);

        public void ExceptWith(ISetView<T> items)
        {
            this.IsModified = true;

            // Each item goes through Remove, so it is checked against the current combined view.
            foreach (var item in items)
            {
                this.Remove(item);
            }
        }

        public bool Remove(T item)
        {
            this.IsModified = true;

            if (this.chainedQuery.Contains(item))
            {
                // Example: with base {a}, Add(c) then Remove(c) leaves added empty and removed
                // {c}.
                this.removedItems.Add(item);
                this.addedItems.Remove(item);

                return true;
            }
            else
            {
                return false;
            }
        }

        public void UnionWith(ISetView<T> items)
        {
            this.IsModified = true;

            foreach (var item in items)
            {
                this.Add(item);
            }
        }

        public ISetView<T> ToSetView()
        {
            // The snapshot takes the current edit sets. The builder then makes new ones, so it
            // never writes to the sets the snapshot holds.
            var newBaseView = new ChainedView<T>(this.baseView, this.addedItems, this.removedItems);
            // Later snapshots stack on this one, so repeated ToSetView calls nest ChainedViews and
            // each lookup passes through every layer.
            this.baseView = newBaseView;
            this.addedItems = new HashSet<T>(this.baseView.Comparer);
            this.removedItems = new HashSet<T>(this.baseView.Comparer);
            InitializeChainedQuery();

            return newBaseView;
        }

        public IEnumerator<T> GetEnumerator() => this.chainedQuery.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    /// <summary>
    /// Read-only snapshot with the same base-minus-removed, union-added shape as the builder.
    /// </summary>
    private sealed class ChainedView<T>
        : ISetView<T>
    {
        private readonly ISetView<T> baseView;
        private readonly HashSet<T> addedItems;
        private readonly HashSet<T> removedItems;
        private readonly ISetView<T> chainedQuery;

        public ChainedView(ISetView<T> baseView, HashSet<T> addedItems, HashSet<T> removedItems)
        {
            this.baseView = baseView;
            this.addedItems = addedItems;
            this.removedItems = removedItems;

            this.chainedQuery = this.baseView.Except(this.removedItems.ToSetView()).Union(this.addedItems.ToSetView());
        }

        public IEqualityComparer<T> Comparer => this.baseView.Comparer;

        public bool Contains(T item) => this.chainedQuery.Contains(item);

        public IEnumerator<T> GetEnumerator() => this.chainedQuery.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    private sealed class ExceptQuery<T>(ISetView<T> baseView, ISetView<T> excludedItems)
        : ISetView<T>
    {
        public IEqualityComparer<T> Comparer => baseView.Comparer;
        /// <summary>
        /// An item is kept only if it is absent from excludedItems and present in baseView;
        /// enumeration keeps baseView's order.
        /// </summary>
        public bool Contains(T item) => !excludedItems.Contains(item) && baseView.Contains(item);

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var item in baseView)
            {
                if (!excludedItems.Contains(item))
                {
                    yield return item;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    private sealed class IntersectQuery<T>(ISetView<T> baseView, ISetView<T> keptItems)
        : ISetView<T>
    {
        public IEqualityComparer<T> Comparer => baseView.Comparer;
        /// <summary>
        /// An item is kept only if it is in both views; enumeration walks baseView and keeps its
        /// order.
        /// </summary>
        public bool Contains(T item) => keptItems.Contains(item) && baseView.Contains(item);

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var item in baseView)
            {
                if (keptItems.Contains(item))
                {
                    yield return item;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Backs Union. Enumeration yields the base items that are absent from otherItems, then all of
    /// otherItems, so an item in both is yielded once, taken from otherItems. Example: base {a, b}
    /// with other {b, c} yields a, b, c, where b comes from otherItems.
    /// </summary>
    private sealed class OverrideQuery<T>(ISetView<T> baseView, ISetView<T> otherItems)
        : ISetView<T>
    {
        public IEqualityComparer<T> Comparer => baseView.Comparer;
        public bool Contains(T item) => baseView.Contains(item) || otherItems.Contains(item);

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var item in baseView)
            {
                if (!otherItems.Contains(item))
                {
                    yield return item;
                }
            }

            foreach (var item in otherItems)
            {
                yield return item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    private sealed class WhereQuery<T>(ISetView<T> baseView, Func<T, bool> predicate)
        : ISetView<T>
    {
        public IEqualityComparer<T> Comparer => baseView.Comparer;
        /// <summary>
        /// The predicate runs again on every Contains call and every enumeration, since no results
        /// are stored.
        /// </summary>
        public bool Contains(T item) => baseView.Contains(item) && predicate(item);

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var item in baseView)
            {
                if (predicate(item))
                {
                    yield return item;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static ISetView<T> ToFlattened<T>(this ISetView<T> setView)
    {
        // When the view has no flattening of its own, every item is copied into a new HashSet with
        // the view's comparer, which ends any chain of lazy queries.
        return setView is ISetViewToFlattened<T> setViewToFlattened
            ? setViewToFlattened.ToFlattened()
            : new HashSet<T>(setView, setView.Comparer).ToSetView();
    }

    public static Task<ISetView<T>> ToFlattenedAsync<T>(this ISetView<T> setView)
    {
        // Falls back to running the synchronous flatten on the thread pool.
        return setView is ISetViewToFlattenedAsync<T> setViewToFlattenedAsync
            ? setViewToFlattenedAsync.ToFlattenedAsync()
            : Task.Run(() => setView.ToFlattened());
    }

    public static ISetViewBuilder<T> ToSetViewBuilder<T>(this ISetView<T> setView)
    {
        // Views that offer their own builder supply it; any other view gets a ChainedViewBuilder
        // layered over it.
        return setView is IToSetViewBuilder<T> toSetViewBuilder
            ? toSetViewBuilder.ToSetViewBuilder()
            : new ChainedViewBuilder<T>(setView);
    }

    /// <summary>
    /// Returns the set difference of <paramref name="baseView"/> minus <paramref name="excludedItems"/>.
    /// </summary>
    /// <remarks>
    /// The result retains the ordering of <paramref name="baseView"/>.
    /// </remarks>
    public static ISetView<T> Except<T>(this ISetView<T> baseView, ISetView<T> excludedItems) => new ExceptQuery<T>(baseView, excludedItems);

    /// <summary>
    /// Lazy; keeps only the base items that keptItems also contains, in the base's order.
    /// </summary>
    public static ISetView<T> Intersect<T>(this ISetView<T> baseView, ISetView<T> keptItems) => new IntersectQuery<T>(baseView, keptItems);

    /// <summary>
    /// Lazy; see OverrideQuery for the enumeration order and how duplicates are handled.
    /// </summary>
    public static ISetView<T> Union<T>(this ISetView<T> baseView, ISetView<T> items) => new OverrideQuery<T>(baseView, items);

    /// <summary>
    /// Lazy; the predicate is called for each item on every enumeration and Contains.
    /// </summary>
    public static ISetView<T> Where<T>(this ISetView<T> baseView, Func<T, bool> predicate) => new WhereQuery<T>(baseView, predicate);
}

internal static class SetView<T>
{
    /// <summary>
    /// One shared empty view for each T, created once.
    /// </summary>
    public static ISetView<T> Empty { get; } = ImmutableHashSet<T>.Empty.ToSetView();
}

/// <summary>
/// Provides helper methods to implement ISet&lt;<typeparamref name="T"/>&gt; and IReadOnlySet&lt;<typeparamref name="T"/>&gt; in the self or other parameters.
/// </summary>
internal static class SetWrapperHelpers
{
    public static bool IsProperSubsetOf<T>(IEnumerable<T> self, ref HashSet<T>? selfAsHashSet, IEnumerable<T> other)
    {
        // A set is never a proper subset of itself, so the reference-equality shortcut returns
        // false.
        return InvokeSetMethod(
            refEqualsResult: false,
            self,
            ref selfAsHashSet,
            other,
            static (s, o) => s.IsProperSubsetOf(o),
            static (s, o) => s.IsProperSubsetOf(o));
    }

    public static bool IsProperSupersetOf<T>(IEnumerable<T> self, ref HashSet<T>? selfAsHashSet, IEnumerable<T> other)
    {
        return InvokeSetMethod(
            refEqualsResult: false,
            self,
            ref selfAsHashSet,
            other,
            static (s, o) => s.IsProperSupersetOf(o),
            static (s, o) => s.IsProperSupersetOf(o));
    }

    public static bool IsSubsetOf<T>(IEnumerable<T> self, ref HashSet<T>? selfAsHashSet, IEnumerable<T> other)
    {
        // Every set is a subset of itself, so the shortcut returns true.
        return InvokeSetMethod(
            refEqualsResult: true,
            self,
            ref selfAsHashSet,
            other,
            static (s, o) => s.IsSubsetOf(o),
            static (s, o) => s.IsSubsetOf(o));
    }

    public static bool IsSupersetOf<T>(IEnumerable<T> self, ref HashSet<T>? selfAsHashSet, IEnumerable<T> other)
    {
        return InvokeSetMethod(
            refEqualsResult: true,
            self,
            ref selfAsHashSet,
            other,
            static (s, o) => s.IsSupersetOf(o),
            static (s, o) => s.IsSupersetOf(o));
    }

    public static bool Overlaps<T>(IEnumerable<T> self, ref HashSet<T>? selfAsHashSet, IEnumerable<T> other)
    {
        return InvokeSetMethod(
            refEqualsResult: true,
            self,
            ref selfAsHashSet,
            other,
            static (s, o) => s.Overlaps(o),
            static (s, o) => s.Overlaps(o));
    }

    public static bool SetEquals<T>(IEnumerable<T> self, ref HashSet<T>? selfAsHashSet, IEnumerable<T> other)
    {
        // A set always equals itself, so the shortcut returns true.
        return InvokeSetMethod(
            refEqualsResult: true,
            self,
            ref selfAsHashSet,
            other,
            static (s, o) => s.SetEquals(o),
            static (s, o) => s.SetEquals(o));
    }

    /// <summary>
    /// Checks in order: same reference when refEqualsResult is non-null, then ISet, then
    /// IReadOnlySet, and otherwise a HashSet copy of self. A null refEqualsResult turns off the
    /// reference shortcut.
    /// </summary>
    private static bool InvokeSetMethod<T>(
        bool? refEqualsResult,
        IEnumerable<T> self,
        ref HashSet<T>? selfAsHashSet,
        IEnumerable<T> other,
        Func<ISet<T>, IEnumerable<T>, bool> setMethod,
        Func<IReadOnlySet<T>, IEnumerable<T>, bool> readOnlySetMethod)
    {
        if (refEqualsResult is { } refResult && ReferenceEquals(self, other))
        {
            return refResult;
        }
        else if (self is ISet<T> selfAsSet)
        {
            return setMethod(selfAsSet, other);
        }
        else if (self is IReadOnlySet<T> selfAsReadOnlySet)
        {
            return readOnlySetMethod(selfAsReadOnlySet, other);
        }
        else
        {
            // Built with the default equality comparer on first use and stored through the ref, so
            // later calls that pass the same variable reuse it.
            selfAsHashSet ??= new(self);
            return setMethod(selfAsHashSet, other);
        }
    }
}
