/*
 * Pairs a LinkedArray of key-value entries, which keeps queue order and allows adding or taking at
 * either end, with a Dictionary mapping each key to the index LinkedArray returned when that entry
 * was added. Every method that adds or removes an entry updates both structures together, so each
 * key in the dictionary has one matching entry in the deque. Lookups, in-place updates and
 * removals by key go through the stored index. The peek and dequeue paths start from the deque's
 * First or Last node and then drop that key from the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet;

namespace PaintDotNet.Collections;

// A collection of key-value pairs with the following characteristics:
// - No more than one instance of a given key can be present; but multiple instances of a given
//  value can be present, even if associated with different keys.
// - Items can be removed by key - in the same way that dictionaries provide efficient lookup
//  by key, this collection provides efficient handling of items by key, allowing removal
//  in O(1) time instead of O(n) time.
// - Items can be enqueued or dequeued from either end of the queue. By default, items are
//  enqueued at the back and dequeued from the front.
internal sealed class DequeDictionary<TKey, TValue>
    : IEnumerable<KeyValuePair<TKey, TValue>>
        where TKey : notnull
{
    /// <summary>
    /// The overloads that take no QueueSide use these, giving first-in first-out behaviour: Add and
    /// Enqueue append at the back, while Peek and Dequeue take from the front.
    /// </summary>
    private const QueueSide defaultEnqueueSide = QueueSide.Back;
    private const QueueSide defaultDequeueSide = QueueSide.Front;

    /// <summary>
    /// Holds the entries in queue order; the indices returned by its AddFirst and AddLast are the
    /// values kept in keyToDequeIndex.
    /// </summary>
    private readonly LinkedArray<KeyValuePair<TKey, TValue>> deque;

    /// <summary>
    /// Maps each present key to its entry's index in deque; its comparer decides when two keys
    /// count as duplicates.
    /// </summary>
    private readonly Dictionary<TKey, int> keyToDequeIndex;

    public DequeDictionary()
        : this(null)
    {
    }

    /// <summary>
    /// A null comparer leaves the Dictionary on the default equality comparer for TKey.
    /// </summary>
    public DequeDictionary(IEqualityComparer<TKey>? keyComparer)
    {
        this.deque = new();
        this.keyToDequeIndex = new(keyComparer);
    }

    public TValue this[TKey key]
    {
        get
        {
            // Reading a missing key throws KeyNotFoundException, while the setter adds or replaces
            // instead of throwing.
            if (!this.TryGetValue(key, out TValue? value))
            {
                throw new KeyNotFoundException();
            }

            return value;
        }

        set => this.AddOrUpdate(key, value);
    }

    // The number of items in the dequeue dictionary - this is the same as the number of items in the
    // dictionary, because all items in the dictionary are stored in the dequeue.
    public int Count => this.deque.Count;

    /// <summary>
    /// Lazily yields keys in the order the deque enumerates its entries, not in dictionary order.
    /// </summary>
    public System.Collections.Generic.IEnumerable<TKey> Keys
    {
        get
        {
            using IEnumerator<KeyValuePair<TKey, TValue>> enumerator = this.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current.Key;
            }
        }
    }

    public System.Collections.Generic.IEnumerable<TValue> Values
    {
        get
        {
            using IEnumerator<KeyValuePair<TKey, TValue>> enumerator = this.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current.Value;
            }
        }
    }

    public void Add(TKey key, TValue value) => this.Enqueue(key, value);

    /// <summary>
    /// An existing key keeps its place in the queue, and only its value is replaced through the
    /// stored index; a new key is appended at the back. For example, with A then B queued, setting
    /// A again still leaves A at the front.
    /// </summary>
    public void AddOrUpdate(TKey key, TValue value)
    {
        if (this.keyToDequeIndex.TryGetValue(key, out int i))
        {
            this.deque.SetValue(i, new KeyValuePair<TKey, TValue>(key, value));
        }
        else
        {
            this.Enqueue(key, value);
        }
    }

    public bool Any()
    {
        return this.deque.Count > 0;
    }

    public void Clear()
    {
        this.deque.Clear();
        this.keyToDequeIndex.Clear();
    }

    public bool ContainsKey(TKey key)
    {
        return this.keyToDequeIndex.ContainsKey(key);
    }

    /// <summary>
    /// Throws InvalidOperationException when empty; TryDequeue is the form that returns false
    /// instead.
    /// </summary>
    public KeyValuePair<TKey, TValue> Dequeue()
    {
        if (!this.TryDequeue(out KeyValuePair<TKey, TValue>? item))
        {
            throw new InvalidOperationException();
        }

        return item.Value;
    }

    public KeyValuePair<TKey, TValue> Dequeue(QueueSide queueSide)
    {
        if (!this.TryDequeue(queueSide, out KeyValuePair<TKey, TValue>? item))
        {
            throw new InvalidOperationException();
        }

        return item.Value;
    }

    public bool Enqueue(TKey key, TValue value) => this.Enqueue(key, value, defaultEnqueueSide);

    public bool Enqueue(TKey key, TValue value, QueueSide queueSide)
    {
        // A duplicate key is rejected with false, leaving the existing entry and its position
        // unchanged, so Add ignores duplicates rather than throwing.
        if (this.keyToDequeIndex.ContainsKey(key))
        {
            return false;
        }

        int dequeIndex = queueSide switch
        {
            QueueSide.Back => this.deque.AddLast(new(key, value)),
            QueueSide.Front => this.deque.AddFirst(new(key, value)),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(queueSide, nameof(queueSide)),
        };

        // Storing the index returned by the deque lets Remove, TryGetValue and AddOrUpdate reach
        // this entry later without a search.
        this.keyToDequeIndex.Add(key, dequeIndex);

        return true;
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => this.deque.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    public KeyValuePair<TKey, TValue> Peek()
    {
        if (!this.TryPeek(out KeyValuePair<TKey, TValue>? item))
        {
            throw new InvalidOperationException();
        }

        return item.Value;
    }

    public KeyValuePair<TKey, TValue> Peek(QueueSide queueSide)
    {
        if (!this.TryPeek(queueSide, out KeyValuePair<TKey, TValue>? item))
        {
            throw new InvalidOperationException();
        }

        return item.Value;
    }

    public bool Remove(TKey key)
    {
        // An absent key returns false and changes nothing.
        if (this.keyToDequeIndex.TryGetValue(key, out int dequeIndex))
        {
            this.keyToDequeIndex.Remove(key);
            this.deque.RemoveAt(dequeIndex);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool TryDequeue(
        [NotNullWhen(true)]
        out KeyValuePair<TKey, TValue>? item) => this.TryDequeue(defaultDequeueSide, out item);

    public bool TryDequeue(
        QueueSide queueSide,
        [NotNullWhen(true)]
        out KeyValuePair<TKey, TValue>? entry)
    {
        // The private TryPeek returns the node itself, so both the entry and its index are at hand
        // for the removal below.
        if (!this.TryPeek(queueSide, out LinkedArrayNode<KeyValuePair<TKey, TValue>>? node))
        {
            entry = null;
            return false;
        }

        entry = node.Value.Value;
        // The key comes from the entry read before removal and is then dropped from the
        // dictionary, keeping the two structures in step.
        this.deque.RemoveAt(node.Value.Index);
        this.keyToDequeIndex.Remove(entry.Value.Key);
        return true;
    }

    public bool TryGetValue(
        TKey key,
        [MaybeNullWhen(false)]
        out TValue value)
    {
        if (!this.keyToDequeIndex.TryGetValue(key, out int dequeIndex))
        {
            value = default;
            return false;
        }

        value = this.deque.GetValue(dequeIndex).Value;
        return true;
    }

    public bool TryPeek(
        [NotNullWhen(true)]
        out KeyValuePair<TKey, TValue>? entry) => this.TryPeek(defaultDequeueSide, out entry);

    public bool TryPeek(
        QueueSide queueSide,
        [NotNullWhen(true)]
        out KeyValuePair<TKey, TValue>? entry)
    {
        bool result = this.TryPeek(queueSide, out LinkedArrayNode<KeyValuePair<TKey, TValue>>? node);
        // node is non-null whenever result is true, so the null-forgiving operator holds; on false
        // the entry is null.
        entry = result ? node!.Value.Value : default;
        return result;
    }

    private bool TryPeek(
        QueueSide queueSide,
        [NotNullWhen(true)]
        out LinkedArrayNode<KeyValuePair<TKey, TValue>>? node)
    {
        // Checked before reading First or Last, so an empty deque yields false rather than a node.
        if (!this.deque.Any())
        {
            node = null;
            return false;
        }

        // An undefined QueueSide throws only when the deque is non-empty, because the empty check
        // above returns first.
        node = queueSide switch
        {
            QueueSide.Back => this.deque.Last,
            QueueSide.Front => this.deque.First,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(queueSide, nameof(queueSide)),
        };

        return true;
    }
}
