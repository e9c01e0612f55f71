/*
 * Adapts any ISet<T> to the read-only ISetView<T> abstraction. ToSetView uses a set's own
 * conversion or existing view first; otherwise it wraps the set, carrying over the comparer of an
 * ImmutableHashSet or HashSet.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace PaintDotNet.Collections;

/// <summary>
/// Extensions methods on <see cref="ISet{T}"/>.
/// </summary>
public static class SetExtensions
{
    /// <summary>
    /// Returns the value itself when present and null when absent.
    /// </summary>
    internal static T? TryGet<T>(this ISet<T> set, T value) where T : struct
        => set.Contains(value) ? value : null;

    internal static ISetView<T> ToSetView<T>(this ISet<T> set)
    {
        // A set's own conversion is tried before the set is treated as a view.
        if (set is IToSetView<T> to)
        {
            return to.ToSetView();
        }

        if (set is ISetView<T> view)
        {
            return view;
        }

        if (set is ImmutableHashSet<T> immutableHashSet)
        {
            return ToSetView(set, immutableHashSet.KeyComparer);
        }

        if (set is HashSet<T> hashSet) // Is not covered by IToSetView
        {
            return ToSetView(set, hashSet.Comparer);
        }

        // With no known comparer, the wrapper falls back to EqualityComparer<T>.Default.
        return ToSetView(set, null);
    }

    internal static ISetView<T> ToSetView<T>(this ISet<T> set, IEqualityComparer<T>? comparer)
        => new SetWrapperView<T>(set, comparer);

    /// <summary>
    /// Holds a reference to the set, and Contains and enumeration read through to it, so later
    /// changes to that set show in the view.
    /// </summary>
    private sealed class SetWrapperView<T>(ISet<T> set, IEqualityComparer<T>? comparer)
        : ISetView<T>, IToImmutableHashSet<T>
    {
        private readonly ISet<T> set = Diagnostics.Validate.IsNotNull(set);

        public IEqualityComparer<T> Comparer { get; } = comparer ?? EqualityComparer<T>.Default;

        public bool Contains(T item) => set.Contains(item);

        /// <summary>
        /// Builds the snapshot with Comparer so its equality matches the view.
        /// </summary>
        public ImmutableHashSet<T> ToImmutableHashSet()
            => ImmutableHashSet.CreateRange(Comparer, set);

        public IEnumerator<T> GetEnumerator() => set.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
