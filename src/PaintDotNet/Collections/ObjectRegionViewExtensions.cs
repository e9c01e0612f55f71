/*
 * Extension methods over IObjectRegionView<T> that look up values, flatten a view into a
 * dictionary-backed ObjectRegion<T>, open a builder for edits, and combine views. Except,
 * Intersect and Override copy no items: they compute the result's ItemsRegion up front and return
 * SubsetMaskQuery or OverrideQuery wrappers that forward lookups and enumeration to the source
 * views on demand. ChainedViewBuilder records edits as a dictionary of added items plus two masks
 * over a base view. ToObjectRegionView freezes that state into a ChainedView, which then becomes
 * the builder's new base. The set operations and flattening return ObjectRegion<T>.Empty when the
 * result covers no points.
 */
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

internal static class ObjectRegionViewExtensions
{
    #region GetValueOrDefault
    /// <summary>
    /// The found flag is discarded and the out value is returned as is. Callers therefore cannot
    /// tell a missing point from a stored null.
    /// </summary>
    public static T? GetValueOrDefault<T>(this IObjectRegionView<T> region, Point2Int32 index)
        where T : class
    {
        _ = region.TryGetValue(index, out var ret);
        return ret;
    }

    public static T? GetValueOrDefault<T>(this IObjectRegionView<T> region, int x, int y)
        where T : class
    {
        return region.GetValueOrDefault(new Point2Int32(x, y));
    }

    public static bool TryGetValue<T>(this IObjectRegionView<T> region, int x, int y, [NotNullWhen(true)] out T? value)
        where T : class
    {
        return region.TryGetValue(new Point2Int32(x, y), out value);
    }
    #endregion

    #region ToFlattened
    /// <summary>
    /// The result holds the same points and values in its own dictionary, so later lookups no
    /// longer pass through layers of wrapper views.
    /// </summary>
    public static ObjectRegion<T> ToFlattened<T>(this IObjectRegionView<T> view)
        where T : class
    {
        ObjectRegion.VerifyItemsRegion(view);
        var flattened = ToFlattenedImpl(view);
        ObjectRegion.VerifyEquals(view, flattened);
        return flattened;
    }

    /// <summary>
    /// Empty views map to the shared Empty instance. Views that flatten themselves, such as
    /// ObjectRegion&lt;T&gt; returning itself, do so. Anything else is enumerated into a new
    /// dictionary by ObjectRegion&lt;T&gt;.Create.
    /// </summary>
    private static ObjectRegion<T> ToFlattenedImpl<T>(IObjectRegionView<T> view)
        where T : class
    {
        if (view.IsEmpty)
        {
            return ObjectRegion<T>.Empty;
        }
        else if (view is IObjectRegionViewToFlattened<T> impl)
        {
            return impl.ToFlattened();
        }
        else
        {
            return ObjectRegion<T>.Create(view);
        }
    }
    #endregion

    #region ToFlattenedAsync
    /// <summary>
    /// Only views that cannot answer at once are flattened on the thread pool. Empty views get a
    /// completed task, and ObjectRegion&lt;T&gt; returns its cached completed task.
    /// </summary>
    public static Task<ObjectRegion<T>> ToFlattenedAsync<T>(this IObjectRegionView<T> view)
        where T : class
    {
        ObjectRegion.VerifyItemsRegion(view);
        if (view.IsEmpty)
        {
            return Task.FromResult(ObjectRegion<T>.Empty);
        }
        else if (view is IObjectRegionViewToFlattenedAsync<T> impl)
        {
            return impl.ToFlattenedAsync();
        }
        else
        {
            return Task.Run(() => ToFlattened(view));
        }
    }
    #endregion

    #region ToObjectRegionViewBuilder
    /// <summary>
    /// Views that supply their own builder are asked for it. Otherwise a ChainedViewBuilder layers
    /// edits over the view without copying it.
    /// </summary>
    public static IObjectRegionViewBuilder<T> ToObjectRegionViewBuilder<T>(this IObjectRegionView<T> regionView)
        where T : class
    {
        if (regionView is IToObjectRegionViewBuilder<T> impl)
        {
            return impl.ToObjectRegionViewBuilder();
        }
        else
        {
            return new ChainedViewBuilder<T>(regionView);
        }
    }
    #endregion

    #region Boolean operations
    #region Except
    public static IObjectRegionView<T> Except<T>(this IObjectRegionView<T> view, RectInt32 excludedRect)
        where T : class
    {
        return view.Except(BooleanRegion.Create(excludedRect));
    }

    /// <summary>
    /// Only the mask is computed here; values are read from the original view on demand. For a view
    /// holding (0,0) and (1,0) minus a region containing (1,0), the result wraps the original with
    /// ItemsRegion just (0,0).
    /// </summary>
    public static IObjectRegionView<T> Except<T>(this IObjectRegionView<T> view, BooleanRegion excludedRegion)
        where T : class
    {
        if (view.IsEmpty)
        {
            return ObjectRegion<T>.Empty;
        }
        else if (excludedRegion.IsEmpty)
        {
            // Nothing is removed, so the same view is returned rather than wrapped.
            return view;
        }
        else
        {
            var itemsRegion = view.ItemsRegion.Exclude(excludedRegion);
            if (itemsRegion.IsEmpty)
            {
                return ObjectRegion<T>.Empty;
            }
            else
            {
                return new SubsetMaskQuery<T>(view, itemsRegion);
            }
        }
    }
    #endregion

    #region Intersect
    public static IObjectRegionView<T> Intersect<T>(this IObjectRegionView<T> view, RectInt32 keptRect)
        where T : class
    {
        return view.Intersect(BooleanRegion.Create(keptRect));
    }

    /// <summary>
    /// Works like Except but keeps only the overlap. A view holding (0,0) and (1,0) intersected
    /// with a region containing (1,0) and (5,5) gives ItemsRegion (1,0), since (5,5) has no item.
    /// </summary>
    public static IObjectRegionView<T> Intersect<T>(this IObjectRegionView<T> view, BooleanRegion keptRegion)
        where T : class
    {
        if (view.IsEmpty || keptRegion.IsEmpty)
        {
            return ObjectRegion<T>.Empty;
        }
        else
        {
            var itemsRegion = view.ItemsRegion.Intersect(keptRegion);
            if (itemsRegion.IsEmpty)
            {
                return ObjectRegion<T>.Empty;
            }
            else
            {
                return new SubsetMaskQuery<T>(view, itemsRegion);
            }
        }
    }
    #endregion

    #region Override
    /// <summary>
    /// Values from overridingView win wherever both views have a point, and the result covers the
    /// union of both regions. If either input is empty, the other input is returned itself.
    /// </summary>
    public static IObjectRegionView<T> Override<T>(this IObjectRegionView<T> view, IObjectRegionView<T> overridingView)
        where T : class
    {
        var isThisEmpty = view.IsEmpty;
        var isSecondEmpty = overridingView.IsEmpty;
        if (isThisEmpty && isSecondEmpty)
        {
            return ObjectRegion<T>.Empty;
        }
        else if (isThisEmpty)
        {
            return overridingView;
        }
        else if (isSecondEmpty)
        {
            return view;
        }
        else
        {
            // Both are not empty
            return new OverrideQuery<T>(view, overridingView);
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Keeps the invariant that addedItems and the base mask never share a point. A point's value
    /// comes either from the edits or from the base view, never both.
    /// </summary>
    private sealed class ChainedViewBuilder<T> : IObjectRegionViewBuilder<T>
        where T : class
    {
        /// <summary>
        /// Not readonly because Clear and ToObjectRegionView replace it.
        /// </summary>
        private IObjectRegionView<T> baseView;
        /// <summary>
        /// Points whose value is still read from baseView. Removals and overwrites shrink it, so a
        /// hidden base value is never returned.
        /// </summary>
        private readonly MutableBooleanRegion baseItemsRegion;
        /// <summary>
        /// Every point the builder currently holds, from the base view or from addedItems.
        /// </summary>
        private readonly MutableBooleanRegion itemsRegion;
        /// <summary>
        /// Values set since the last snapshot. ToObjectRegionView hands this dictionary to a
        /// ChainedView and then starts a new one.
        /// </summary>
        private DictionarySlim<Point2Int32, T> addedItems;

        public ChainedViewBuilder(IObjectRegionView<T> baseView)
        {
            this.baseView = baseView;
            // Both masks start as separate mutable copies of the base region and diverge as edits
            // arrive.
            this.baseItemsRegion = new MutableBooleanRegion(this.baseView.ItemsRegion);
            this.itemsRegion = new MutableBooleanRegion(baseView.ItemsRegion);
            this.addedItems = new DictionarySlim<Point2Int32, T>();
        }

        public bool IsEmpty => this.ItemsRegion.IsEmpty;

        public bool IsModified { get; private set; }

        public BooleanRegion ItemsRegion => this.itemsRegion.GetSnapshot();

        /// <summary>
        /// Drops the base view too, so the builder no longer refers to it. IsModified is set even
        /// when the builder was already empty.
        /// </summary>
        public void Clear()
        {
            this.IsModified = true;
            this.baseView = ObjectRegion<T>.Empty;
            this.baseItemsRegion.Clear();
            this.itemsRegion.Clear();
            this.addedItems.Clear();
        }

        public void RemoveRegion(BooleanRegion region)
        {
            // Returns without marking the builder modified when the region misses every held
            // point.
            if (region.IsEmpty)
            {
                return;
            }

            // The overlap is taken before the masks shrink, because it lists the points whose
            // added items are deleted below.
            var commonRegion = this.itemsRegion.GetSnapshot().Intersect(region);
            if (commonRegion.IsEmpty)
            {
                return;
            }

            this.IsModified = true;
            this.baseItemsRegion.ExceptWith(region);
            this.itemsRegion.ExceptWith(region);
            // Removing everything goes through Clear, which also releases the base view.
            if (itemsRegion.IsEmpty)
            {
                this.Clear();
            }
            else
            {
                this.addedItems.RemoveRange(commonRegion.GetPoints());
            }
        }

        public void RemoveValue(Point2Int32 index)
        {
            // RemovePoint reports whether the point was held, so removing an absent point leaves
            // IsModified unchanged.
            if (this.itemsRegion.RemovePoint(index))
            {
                this.IsModified = true;
                this.baseItemsRegion.RemovePoint(index);
                this.addedItems.Remove(index);
            }
        }

        /// <summary>
        /// The incoming view's points take precedence. They leave the base mask, so base values
        /// there are hidden, and the view's items are copied into addedItems.
        /// </summary>
        public void SetRegion(IObjectRegionView<T> region)
        {
            if (region.IsEmpty)
            {
                return;
            }

            this.IsModified = true;
            this.baseItemsRegion.ExceptWith(region.ItemsRegion);
            this.itemsRegion.UnionWith(region.ItemsRegion);
            this.addedItems.SetItems(region);
        }

        /// <summary>
        /// Always marks the builder modified, even when the same value was already stored.
        /// </summary>
        public void SetValue(Point2Int32 index, T value)
        {
            this.IsModified = true;
            // Removing the point from the base mask keeps it out of the base part of enumeration,
            // so it is yielded only once.
            baseItemsRegion.RemovePoint(index);
            itemsRegion.AddPoint(index);
            // Writes through the returned reference, adding the entry if absent and overwriting it
            // otherwise.
            this.addedItems.GetOrAddValueRef(index) = value;
        }

        /// <summary>
        /// Added items are checked first because they override base values. The base view is asked
        /// only for points still in the base mask.
        /// </summary>
        public bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value)
        {
            if (this.addedItems.TryGetValue(index, out value))
            {
                return true;
            }
            else if (!this.baseItemsRegion.ContainsPoint(index))
            {
                return false;
            }
            else
            {
                return this.baseView.TryGetValue(index, out value);
            }
        }

        /// <summary>
        /// An unmodified builder hands back its base view itself.
        /// </summary>
        public IObjectRegionView<T> ToObjectRegionView()
        {
            if (this.itemsRegion.IsEmpty)
            {
                return ObjectRegion<T>.Empty;
            }
            else if (this.IsModified == false)
            {
                return this.baseView;
            }
            else
            {
                // The snapshot takes ownership of addedItems through the ref parameter.
                var ret = new ChainedView<T>(
                    this.baseView,
                    this.baseItemsRegion.GetSnapshot(),
                    this.itemsRegion.GetSnapshot(),
                    ref this.addedItems);

                // Needed because the ChainedView constructor set the field to null; the snapshot
                // now owns the old dictionary.
                this.addedItems = new();
                // Every point of the snapshot is readable from it, so both masks become its full
                // region and later edits layer on top without touching the returned view.
                this.baseItemsRegion.ReplaceWith(ret.ItemsRegion);
                this.itemsRegion.ReplaceWith(ret.ItemsRegion);

                this.baseView = ret;
                return ret;
            }
        }

        /// <summary>
        /// Yields added items first, then base items still in the base mask. SetValue and SetRegion
        /// take their points out of that mask, so no point appears twice.
        /// </summary>
        public IEnumerator<KeyValuePair<Point2Int32, T>> GetEnumerator()
        {
            foreach (var kvp in this.addedItems)
            {
                yield return kvp;
            }

            foreach (var kvp in this.baseView)
            {
                if (this.baseItemsRegion.ContainsPoint(kvp.Key))
                {
                    yield return kvp;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Read-only snapshot built by ChainedViewBuilder. Values in addedItems override baseView, and
    /// only base points inside baseItemsRegion are visible.
    /// </summary>
    private sealed class ChainedView<T> : IObjectRegionView<T>
        where T : class
    {
        private readonly IObjectRegionView<T> baseView;
        private readonly BooleanRegion baseItemsRegion;
        private readonly BooleanRegion itemsRegion;
        private readonly DictionarySlim<Point2Int32, T> addedItems;

        public ChainedView(
            IObjectRegionView<T> baseView,
            BooleanRegion baseItemsRegion,
            BooleanRegion itemsRegion,
            ref DictionarySlim<Point2Int32, T> addedItems)
        {
            // With no visible base points, the reference to the old base is dropped and lookups
            // never reach it.
            if (baseItemsRegion.IsEmpty)
            {
                this.baseView = ObjectRegion<T>.Empty;
                this.baseItemsRegion = BooleanRegion.Empty;
            }
            else
            {
                this.baseView = baseView;
                this.baseItemsRegion = baseItemsRegion;
            }

            this.itemsRegion = itemsRegion;
            this.addedItems = addedItems;
            // Clears the builder's field so only this view holds the dictionary.
            addedItems = null;
        }

        public bool IsEmpty => this.itemsRegion.IsEmpty;

        public BooleanRegion ItemsRegion => this.itemsRegion;

        /// <summary>
        /// Lookup order matches the builder: added items, then the base only inside the base mask.
        /// </summary>
        public bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value)
        {
            if (this.addedItems.TryGetValue(index, out value))
            {
                return true;
            }
            else if (!this.baseItemsRegion.ContainsPoint(index))
            {
                value = null;
                return false;
            }
            else
            {
                return this.baseView.TryGetValue(index, out value);
            }
        }

        public IEnumerator<KeyValuePair<Point2Int32, T>> GetEnumerator()
        {
            foreach (var kvp in this.addedItems)
            {
                yield return kvp;
            }

            foreach (var kvp in this.baseView)
            {
                if (this.baseItemsRegion.ContainsPoint(kvp.Key))
                {
                    yield return kvp;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Restricts a base view to an ItemsRegion that Except and Intersect compute as a subset of the
    /// base region. Every point in the mask is expected to have a base value, and a missing one
    /// throws InternalErrorException instead of being skipped.
    /// </summary>
    private sealed class SubsetMaskQuery<T> : IObjectRegionView<T>
        where T : class
    {
        private readonly IObjectRegionView<T> baseView;

        public SubsetMaskQuery(IObjectRegionView<T> baseView, BooleanRegion itemsRegion)
        {
            this.baseView = baseView;
            this.ItemsRegion = itemsRegion;
        }

        public bool IsEmpty => this.ItemsRegion.IsEmpty;

        public BooleanRegion ItemsRegion { get; }

        public bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value)
        {
            if (!this.ItemsRegion.ContainsPoint(index))
            {
                value = null;
                return false;
            }
            else
            {
                var exists = this.baseView.TryGetValue(index, out value);
                if (!exists)
                {
                    throw new InternalErrorException();
                }

                return exists;
            }
        }

        public IEnumerator<KeyValuePair<Point2Int32, T>> GetEnumerator()
        {
            // Walks the mask's points rather than the base, so the cost is one base lookup per
            // point in the subset.
            foreach (var index in this.ItemsRegion.GetPoints())
            {
                var value = this.baseView.GetValueOrDefault(index);
                if (value is null)
                {
                    throw new InternalErrorException();
                }

                yield return KeyValuePair.Create(index, value);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    private sealed class OverrideQuery<T> : IObjectRegionView<T>
        where T : class
    {
        private readonly IObjectRegionView<T> baseView;
        private readonly IObjectRegionView<T> topView;

        /// <summary>
        /// The union is computed once here, so IsEmpty and ItemsRegion cost nothing later.
        /// </summary>
        public OverrideQuery(IObjectRegionView<T> baseView, IObjectRegionView<T> topView)
        {
            this.baseView = baseView;
            this.topView = topView;
            this.ItemsRegion = baseView.ItemsRegion.Union(topView.ItemsRegion);
        }

        public bool IsEmpty => this.ItemsRegion.IsEmpty;

        public BooleanRegion ItemsRegion { get; }

        public bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value)
        {
            // The top view is consulted first; the base is asked only when the top has no value at
            // the point.
            if (!this.topView.TryGetValue(index, out value))
            {
                return this.baseView.TryGetValue(index, out value);
            }

            return true;
        }

        public IEnumerator<KeyValuePair<Point2Int32, T>> GetEnumerator()
        {
            // Walks the union region and resolves each point through TryGetValue, so overlapping
            // points appear once, carrying the top view's value.
            foreach (var index in this.ItemsRegion.GetPoints())
            {
                var value = this.GetValueOrDefault(index);
                if (value is null)
                {
                    throw new InternalErrorException();
                }

                yield return KeyValuePair.Create(index, value);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
