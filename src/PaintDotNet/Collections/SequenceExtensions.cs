using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// Operations on whole sequences: set comparisons (a sequence taken as the set of its distinct
/// items, by the default comparer where it is no set itself) and flattening.
/// </summary>
internal static class SequenceExtensions
{
    /// <summary>
    /// True when every item of <paramref name="self"/> is also in <paramref name="other"/>.
    /// </summary>
    public static bool IsSubsetOf<T>(this IEnumerable<T> self, IEnumerable<T> other)
    {
        HashSet<T>? selfAsHashSet = null;
        return SetWrapperHelpers.IsSubsetOf(self, ref selfAsHashSet, other);
    }

    /// <summary>
    /// The items of each inner sequence in turn, enumerated lazily: an inner sequence is only
    /// asked for its items when the enumeration reaches it.
    /// </summary>
    public static IEnumerable<T> SelectMany<T>(this IEnumerable<IEnumerable<T>> sequences)
    {
        foreach (IEnumerable<T> sequence in sequences)
        {
            foreach (T item in sequence)
            {
                yield return item;
            }
        }
    }
}
