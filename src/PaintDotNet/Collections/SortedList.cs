namespace PaintDotNet.Collections;

/// <summary>
/// A list kept in ascending order of its items' own comparison. Items that compare equal stay in
/// the order they were added (ComObject registers the same base IID for one managed type from
/// several wrappers).
/// </summary>
internal sealed class SortedList<T>
    : IReadOnlyList<T>
    where T : IComparable<T>
{
    private readonly List<T> items = [];

    public int Count => this.items.Count;

    public T this[int index] => this.items[index];

    /// <summary>
    /// Inserts item at its place in the order, after the items that compare equal to it.
    /// </summary>
    public void Add(T item)
    {
        int index = this.items.Count;
        while (index > 0 && item.CompareTo(this.items[index - 1]) < 0)
        {
            index--;
        }

        this.items.Insert(index, item);
    }

    public List<T>.Enumerator GetEnumerator() => this.items.GetEnumerator();

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
