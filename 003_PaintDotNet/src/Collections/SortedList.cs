namespace PaintDotNet.Collections;

/// <summary>
/// A list kept in ascending order of its items' own comparison. Like the keyed SortedList of the
/// base library, it holds each ordering key once: adding an item that compares equal to one
/// already in the list throws.
/// </summary>
internal sealed class SortedList<T>
    : IReadOnlyList<T>
    where T : IComparable<T>
{
    private readonly List<T> items = [];

    public int Count => this.items.Count;

    public T this[int index] => this.items[index];

    /// <summary>
    /// Inserts item at its place in the order.
    /// </summary>
    /// <exception cref="ArgumentException">An item that compares equal is already in the list.</exception>
    public void Add(T item)
    {
        int index = this.items.BinarySearch(item, Comparer<T>.Default);
        if (index >= 0)
        {
            throw new ArgumentException("An item with the same ordering key has already been added.", nameof(item));
        }

        this.items.Insert(~index, item);
    }

    public List<T>.Enumerator GetEnumerator() => this.items.GetEnumerator();

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
