using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// A list of key/value pairs that is only appended to, where a key may occur many times. The
/// entries of one key are linked in order of addition, so they are found from the first or the
/// last one and walked forward or backward by index.
/// </summary>
internal sealed class AppendOnlyMultiDictionary<TKey, TValue>
    where TKey : notnull
{
    private readonly List<Entry> entries = new();
    private readonly Dictionary<TKey, (int first, int last)> keyIndices;

    private struct Entry
    {
        public KeyValuePair<TKey, TValue> Pair;
        public int Previous; // index of the key's entry before this one, or -1
        public int Next; // index of the key's entry after this one, or -1
    }

    public AppendOnlyMultiDictionary(IEqualityComparer<TKey>? keyComparer)
    {
        this.keyIndices = new(keyComparer);
    }

    public int Count => this.entries.Count;

    public KeyValuePair<TKey, TValue> this[int index] => this.entries[index].Pair;

    public void Add(TKey key, TValue value)
    {
        int index = this.entries.Count;
        int previous = -1;

        if (this.keyIndices.TryGetValue(key, out var range))
        {
            previous = range.last;
            Entry last = this.entries[previous];
            last.Next = index;
            this.entries[previous] = last;
            this.keyIndices[key] = (range.first, index);
        }
        else
        {
            this.keyIndices.Add(key, (index, index));
        }

        this.entries.Add(new Entry { Pair = new(key, value), Previous = previous, Next = -1 });
    }

    public bool TryGetFirstIndexForKey(TKey key, out int index)
    {
        if (this.keyIndices.TryGetValue(key, out var range))
        {
            index = range.first;
            return true;
        }

        index = -1;
        return false;
    }

    public bool TryGetLastIndexForKey(TKey key, out int index)
    {
        if (this.keyIndices.TryGetValue(key, out var range))
        {
            index = range.last;
            return true;
        }

        index = -1;
        return false;
    }

    public bool TryGetNextIndexForKey(int index, out int nextIndex)
    {
        nextIndex = this.entries[index].Next;
        return nextIndex >= 0;
    }

    public bool TryGetPreviousIndexForKey(int index, out int previousIndex)
    {
        previousIndex = this.entries[index].Previous;
        return previousIndex >= 0;
    }
}
