/*
 * Builds dictionary views out of other views without copying their contents, and turns layered
 * views back into flat ones when needed. Except, Intersect, Override and Where each wrap a base
 * view in a small query class that answers lookups and enumeration by asking the base view and
 * applying its own rule. The builder records changes as two layers, set items and removed keys,
 * over an unchanged base view, and reads through a chained Except-then-Override query. Each
 * flatten, async-flatten and to-builder call first checks whether the view has its own version of
 * the operation, and uses it if so.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

internal static class DictionaryViewExtensions
{
    /// <summary>
    /// Falls back to copying every pair into a new Dictionary that keeps the view's key comparer,
    /// so lookups in the flat copy match keys the same way as the source.
    /// </summary>
    public static IDictionaryView<TKey, TValue> ToFlattened<TKey, TValue>(
        this IDictionaryView<TKey, TValue> dictionaryView)
    {
        if (dictionaryView is not IDictionaryViewToFlattened<TKey, TValue> customToFlattened)
        {
            return dictionaryView
                .ToDictionary(dictionaryView.KeyComparer)
                .ToDictionaryView();
        }
        else
        {
            return customToFlattened.ToFlattened();
        }
    }

    public static Task<IDictionaryView<TKey, TValue>> ToFlattenedAsync<TKey, TValue>(
        this IDictionaryView<TKey, TValue> dictionaryView)
    {
        // Views without their own async version get the synchronous flatten run on the thread
        // pool, so the caller's thread does not do the copy.
        if (dictionaryView is not IDictionaryViewToFlattenedAsync<TKey, TValue> customToFlattenedAsync)
        {
            return Task.Run(() => dictionaryView.ToFlattened());
        }
        else
        {
            return customToFlattenedAsync.ToFlattenedAsync();
        }
    }

    /// <summary>
    /// The default builder copies nothing up front: edits are kept beside the original view and
    /// only applied through queries.
    /// </summary>
    public static IDictionaryViewBuilder<TKey, TValue> ToDictionaryViewBuilder<TKey, TValue>(
        this IDictionaryView<TKey, TValue> dictionaryView)
    {
        if (dictionaryView is not IToDictionaryViewBuilder<TKey, TValue> customToBuilder)
        {
            return new ChainedViewBuilder<TKey, TValue>(dictionaryView);
        }
        else
        {
            return customToBuilder.ToDictionaryViewBuilder();
        }
    }

    /// <summary>
    /// Lazily hides every key in excludedKeys. Values still come from the base view.
    /// </summary>
    public static IDictionaryView<TKey, TValue> Except<TKey, TValue>(
        this IDictionaryView<TKey, TValue> baseView,
        ISetView<TKey> excludedKeys)
    {
        return new ExceptQuery<TKey, TValue>(baseView, excludedKeys);
    }

    /// <summary>
    /// Lazily keeps only those base entries whose keys are also in keptKeys.
    /// </summary>
    public static IDictionaryView<TKey, TValue> Intersect<TKey, TValue>(
        this IDictionaryView<TKey, TValue> baseView,
        ISetView<TKey> keptKeys)
    {
        return new IntersectQuery<TKey, TValue>(baseView, keptKeys);
    }

    /// <summary>
    /// Entries in overridingItems win over base entries with the same key, and keys found only in
    /// overridingItems are added.
    /// </summary>
    public static IDictionaryView<TKey, TValue> Override<TKey, TValue>(
        this IDictionaryView<TKey, TValue> baseView,
        IDictionaryView<TKey, TValue> overridingItems)
    {
        return new SetItemsQuery<TKey, TValue>(baseView, overridingItems);
    }

    /// <summary>
    /// Keeps only the base entries for which predicate(key, value) is true. The predicate is run
    /// again on every lookup and every enumeration.
    /// </summary>
    public static IDictionaryView<TKey, TValue> Where<TKey, TValue>(
        this IDictionaryView<TKey, TValue> baseView,
        Func<TKey, TValue, bool> predicate)
    {
        return new WhereQuery<TKey, TValue>(baseView, predicate);
    }

    /// <summary>
    /// A key is visible if it is in setItems, or if it is in the base view and not in removedKeys.
    /// The base view itself is never changed.
    /// </summary>
    private sealed class ChainedViewBuilder<TKey, TValue>
        : IDictionaryViewBuilder<TKey, TValue>
    {
        private IDictionaryView<TKey, TValue> baseView;
        private Dictionary<TKey, TValue> setItems;
        private HashSet<TKey> removedKeys;
        /// <summary>
        /// Always baseView.Except(removedKeys).Override(setItems). It is rebuilt whenever baseView
        /// or either edit collection is replaced, so that reads see the current fields.
        /// </summary>
        private IDictionaryView<TKey, TValue> chainedQuery;

        public ChainedViewBuilder(IDictionaryView<TKey, TValue> baseView)
        {
            this.baseView = baseView;
            // Both edit collections use the base comparer so that "set" and "removed" match keys
            // exactly as the base view does.
            this.setItems = new Dictionary<TKey, TValue>(baseView.KeyComparer);
            this.removedKeys = new HashSet<TKey>(baseView.KeyComparer);
            InitializeChainedQuery();
        }

        [MemberNotNull(nameof(chainedQuery))]
        private void InitializeChainedQuery()
        {
            this.chainedQuery = baseView
                .Except(removedKeys.ToSetView())
                .Override(setItems.ToDictionaryView());
        }

        public bool IsModified { get; private set; }

        public ISetView<TKey> Keys => this.chainedQuery.Keys;

        public IEqualityComparer<TKey> KeyComparer => this.baseView.KeyComparer;

        public void Clear()
        {
            IsModified = true;
            // Replaces the base with an empty view instead of removing keys one by one. The edit
            // layers are then emptied and the query rebuilt over the new base.
            this.baseView = DictionaryView.Create<TKey, TValue>(baseView.KeyComparer);
            this.setItems.Clear();
            this.removedKeys.Clear();
            InitializeChainedQuery();
        }

        public bool ContainsKey(TKey key)
        {
            return this.chainedQuery.ContainsKey(key);
        }

        public bool Remove(TKey key)
        {
            IsModified = true;

            // Only keys that are visible now get recorded. Removing a missing key returns false
            // and leaves removedKeys unchanged.
            if (this.chainedQuery.ContainsKey(key))
            {
                // The key is dropped from setItems and added to removedKeys, so neither layer
                // shows it any more. For example, after SetItem("x", 1) followed by Remove("x"),
                // "x" is gone even if the base view had it.
                this.setItems.Remove(key);
                this.removedKeys.Add(key);
                return true;
            }
            else
            {
                return false;
            }
        }

        public void RemoveRange(IEnumerable<TKey> keys)
        {
            IsModified = true;

            // Same per-key rule as Remove, but the result of each key is not reported.
            foreach (TKey key in keys)
            {
                if (this.chainedQuery.ContainsKey(key))
                {
                    this.setItems.Remove(key);
                    this.removedKeys.Add(key);
                }
            }
        }

        public void SetItem(TKey key, TValue value)
        {
            IsModified = true;
            // Keeps removedKeys and setItems disjoint, so a key is in at most one layer. Without
            // this, a later Remove would leave a stale entry in removedKeys.
            this.removedKeys.Remove(key);
            this.setItems[key] = value;
        }

        public void SetItems(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            IsModified = true;

            foreach (var item in items)
            {
                this.removedKeys.Remove(item.Key);
                this.setItems[item.Key] = item.Value;
            }
        }

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            return this.chainedQuery.TryGetValue(key, out value);
        }

        /// <summary>
        /// Turns the current edits into a frozen ChainedView and restarts the builder on top of it.
        /// The view takes ownership of the old setItems and removedKeys. The builder then switches
        /// to fresh, empty collections so that later edits cannot change the view it returned.
        /// Because baseView now is the chained view, later calls stack one more layer each time.
        /// </summary>
        public IDictionaryView<TKey, TValue> ToDictionaryView()
        {
            var chainedView = new ChainedView<TKey, TValue>(baseView, setItems, removedKeys);
            this.baseView = chainedView;
            // baseView was just reassigned, but ChainedView takes its KeyComparer from the old
            // base, so the comparer stays the same.
            this.setItems = new Dictionary<TKey, TValue>(baseView.KeyComparer);
            this.removedKeys = new HashSet<TKey>(baseView.KeyComparer);
            InitializeChainedQuery();
            return chainedView;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => this.chainedQuery.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// An immutable snapshot of a builder state: base view, set items and removed keys combined
    /// through the same Except-then-Override query the builder uses.
    /// </summary>
    private sealed class ChainedView<TKey, TValue> 
        : IDictionaryView<TKey, TValue>
    {
        private readonly IDictionaryView<TKey, TValue> baseView;
        private readonly Dictionary<TKey, TValue> setItems;
        private readonly HashSet<TKey> removedKeys;
        private readonly IDictionaryView<TKey, TValue> chainedQuery;

        public ChainedView(IDictionaryView<TKey, TValue> baseView, Dictionary<TKey, TValue> setItems, HashSet<TKey> removedKeys)
        {
            this.baseView = baseView;
            this.setItems = setItems;
            this.removedKeys = removedKeys;
            this.chainedQuery = this.baseView
                .Except(this.removedKeys.ToSetView())
                .Override(this.setItems.ToDictionaryView());
        }

        public ISetView<TKey> Keys => this.chainedQuery.Keys;

        public IEqualityComparer<TKey> KeyComparer => this.baseView.KeyComparer;

        public bool ContainsKey(TKey key)
        {
            return this.chainedQuery.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            return this.chainedQuery.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => this.chainedQuery.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Key membership comes from the base keys minus excludedKeys, and TryGetValue and enumeration
    /// filter the base view the same way.
    /// </summary>
    private sealed class ExceptQuery<TKey, TValue> 
        : IDictionaryView<TKey, TValue>
    {
        private readonly IDictionaryView<TKey, TValue> view;
        private readonly ISetView<TKey> excludedKeys;

        public ExceptQuery(IDictionaryView<TKey, TValue> baseView, ISetView<TKey> excludedKeys)
        {

            this.view = baseView;
            this.excludedKeys = excludedKeys;

            this.Keys = this.view.Keys.Except(this.excludedKeys);
        }

        public ISetView<TKey> Keys { get; }

        public IEqualityComparer<TKey> KeyComparer => this.view.KeyComparer;

        public bool ContainsKey(TKey key)
        {
            return this.Keys.Contains(key);
        }

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            // Checks the excluded set first, so a base value under an excluded key is never
            // returned.
            if (this.excludedKeys.Contains(key))
            {
                value = default;
                return false;
            }

            return this.view.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (var item in this.view)
            {
                if (this.excludedKeys.Contains(item.Key))
                {
                    continue;
                }

                yield return item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Key membership and value lookups are both limited to the intersection of the base keys and
    /// keptKeys.
    /// </summary>
    private sealed class IntersectQuery<TKey, TValue>
        : IDictionaryView<TKey, TValue>
    {
        private readonly IDictionaryView<TKey, TValue> view;
        private readonly ISetView<TKey> keptKeys;

        public IntersectQuery(IDictionaryView<TKey, TValue> baseView, ISetView<TKey> keptKeys)
        {

            this.view = baseView;
            this.keptKeys = keptKeys;

            this.Keys = this.view.Keys.Intersect(this.keptKeys);
        }

        public ISetView<TKey> Keys { get; }

        public IEqualityComparer<TKey> KeyComparer => this.view.KeyComparer;

        public bool ContainsKey(TKey key)
        {
            return this.Keys.Contains(key);
        }

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            // Checks the intersection rather than keptKeys alone, so a kept key that is missing
            // from the base view returns false without a second base lookup.
            if (!this.Keys.Contains(key))
            {
                value = default;
                return false;
            }

            return this.view.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (var item in this.view)
            {
                if (!this.Keys.Contains(item.Key))
                {
                    continue;
                }

                yield return item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Overlays setItemsView on baseView: keys are the union of both, and values from setItemsView
    /// take precedence.
    /// </summary>
    private sealed class SetItemsQuery<TKey, TValue>
        : IDictionaryView<TKey, TValue>
    {
        private readonly IDictionaryView<TKey, TValue> baseView;
        private readonly IDictionaryView<TKey, TValue> setItemsView;

        public SetItemsQuery(IDictionaryView<TKey, TValue> baseView, IDictionaryView<TKey, TValue> setItemsView)
        {
            this.baseView = baseView;
            this.setItemsView = setItemsView;

            this.Keys = this.setItemsView.Keys.Union(this.baseView.Keys);
        }

        public ISetView<TKey> Keys { get; }

        public IEqualityComparer<TKey> KeyComparer => this.baseView.KeyComparer;

        public bool ContainsKey(TKey key)
        {
            return this.Keys.Contains(key);
        }

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            // Short-circuits: the base view is only asked when setItemsView lacks the key, so
            // overridden base values are never seen.
            return this.setItemsView.TryGetValue(key, out value) ||
                this.baseView.TryGetValue(key, out value);
        }

        /// <summary>
        /// Yields base entries that are not overridden, then every set item, so each key is yielded
        /// once. For example, base {a:1, b:2} with set {b:5, c:3} yields a:1, b:5, c:3.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (var item in this.baseView)
            {
                if (this.setItemsView.ContainsKey(item.Key))
                {
                    continue;
                }

                yield return item;
            }

            foreach (var item in this.setItemsView)
            {
                yield return item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Filters the base view by a key-and-value predicate. Nothing is cached, so results follow the
    /// current base contents.
    /// </summary>
    private sealed class WhereQuery<TKey, TValue>
        : IDictionaryView<TKey, TValue>
    {
        private readonly IDictionaryView<TKey, TValue> baseView;
        private readonly Func<TKey, TValue, bool> predicate;
        private readonly ISetView<TKey> keysView;

        public WhereQuery(
            IDictionaryView<TKey, TValue> baseView,
            Func<TKey, TValue, bool> predicate)
        {
            this.baseView = baseView;
            this.predicate = predicate;
            // Key membership calls back into TryGetValue, so a key counts only if the base has it
            // and its value passes the predicate.
            this.keysView = this.baseView.Keys.Where(key => TryGetValue(key, out _));
        }

        public IEqualityComparer<TKey> KeyComparer => this.baseView.KeyComparer;

        public ISetView<TKey> Keys => this.keysView;

        public bool ContainsKey(TKey key)
        {
            return this.keysView.Contains(key);
        }

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            // A key missing from the base view fails before the predicate is called. The predicate
            // only ever sees values that exist.
            if (!this.baseView.TryGetValue(key, out value))
            {
                value = default;
                return false;
            }

            if (!this.predicate(key, value))
            {
                value = default;
                return false;
            }

            return true;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (var item in this.baseView)
            {
                if (!this.predicate(item.Key, item.Value))
                {
                    continue;
                }

                yield return item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
