using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// Orders values the other way round from <see cref="Comparer{T}.Default"/>, so a sorted
/// collection built with it lists the largest first (the image strips' caches keep their
/// largest render slot as the first key).
/// </summary>
internal sealed class InvertedComparer<T>
    : IComparer<T>
{
    public static InvertedComparer<T> Instance { get; } = new InvertedComparer<T>(Comparer<T>.Default);

    private readonly IComparer<T> comparer;

    public InvertedComparer(IComparer<T> comparer)
    {
        this.comparer = comparer ?? Comparer<T>.Default;
    }

    public int Compare(T? x, T? y)
    {
        // Comparing y with x (rather than negating) keeps int.MinValue from overflowing.
        return this.comparer.Compare(y!, x!);
    }
}
