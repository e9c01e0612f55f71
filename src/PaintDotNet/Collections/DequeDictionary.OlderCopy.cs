/*
 * Keeps key/value pairs in queue order while allowing lookup and removal by key. The linked list
 * holds the order, the dictionary maps each key to its list node, and the two are updated together
 * so every key in one has its node in the other. Nodes removed by TryRemove or TryDequeue are
 * cleared and pooled, and TryEnqueue reuses a pooled node before allocating a new one, until
 * TrimExcess empties the pool.
 */
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    public sealed class DequeDictionary<TKey, TValue>
        : ITrimExcess
    {
        private LinkedList<KeyValuePair<TKey, TValue>> deque;
        private Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> dequeNodes;
        /// <summary>
        /// Holds detached nodes whose Value has been reset to default, ready for TryEnqueue to
        /// reuse.
        /// </summary>
        private SegmentedStack<LinkedListNode<KeyValuePair<TKey, TValue>>> freeNodes;

        public DequeDictionary()
        {
            this.deque = new LinkedList<KeyValuePair<TKey, TValue>>();
            this.dequeNodes = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
            this.freeNodes = new SegmentedStack<LinkedListNode<KeyValuePair<TKey, TValue>>>();
        }

        public bool ContainsKey(TKey key)
        {
            return this.dequeNodes.ContainsKey(key);
        }

        public void TrimExcess()
        {
            this.freeNodes.Clear();
        }

        public bool TryRemove(TKey key, out TValue value)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;

            if (this.dequeNodes.TryGetValue(key, out node))
            {
                // The entry leaves both the dictionary and the list here, so the two structures
                // stay in step.
                this.dequeNodes.Remove(key);
                this.deque.Remove(node);
                KeyValuePair<TKey, TValue> t = node.Value;
                value = t.Value;
                // Resetting Value before pooling drops the node's references to the key and value.
                node.Value = default(KeyValuePair<TKey, TValue>);
                this.freeNodes.Push(node);
                return true;
            }
            else
            {
                value = default(TValue);
                return false;
            }
        }

        public bool TryDequeue(out KeyValuePair<TKey, TValue> item)
        {
            if (!this.deque.Any())
            {
                item = default(KeyValuePair<TKey, TValue>);
                return false;
            }
            else
            {
                LinkedListNode<KeyValuePair<TKey, TValue>> node = this.deque.First;
                item = node.Value;
                this.deque.Remove(node);
                // The node's key is the dictionary key, because TryEnqueue adds both from the same
                // pair.
                this.dequeNodes.Remove(item.Key);
                node.Value = default(KeyValuePair<TKey, TValue>);
                this.freeNodes.Push(node);
                return true;
            }
        }

        public bool TryEnqueue(TKey key, TValue value)
        {
            return this.TryEnqueue(key, value, QueueSide.Back);
        }

        public bool TryEnqueue(TKey key, TValue value, QueueSide queueSide)
        {
            // An invalid side is rejected before any state changes, so nothing is half added.
            if (queueSide != QueueSide.Back && queueSide != QueueSide.Front)
            {
                ExceptionUtil.ThrowInvalidEnumArgumentException(queueSide, "queueSide");
            }

            // A duplicate key returns false and leaves the existing entry and its position
            // untouched; enqueuing "a" twice keeps the first "a".
            if (this.dequeNodes.ContainsKey(key))
            {
                return false;
            }

            KeyValuePair<TKey, TValue> item = new KeyValuePair<TKey, TValue>(key, value);
            LinkedListNode<KeyValuePair<TKey, TValue>> node;

            if (this.freeNodes.Any())
            {
                node = this.freeNodes.Pop();
                node.Value = item;
            }
            else
            {
                node = new LinkedListNode<KeyValuePair<TKey, TValue>>(item);
            }

            switch (queueSide)
            {
                case QueueSide.Back:
                    this.deque.AddLast(node);
                    break;

                case QueueSide.Front:
                    this.deque.AddFirst(node);
                    break;

                default:
                    ExceptionUtil.ThrowInternalErrorException();
                    return false;
            }

            // The earlier ContainsKey check means this Add will not meet an existing key.
            this.dequeNodes.Add(key, node);
            return true;
        }
    }
}
