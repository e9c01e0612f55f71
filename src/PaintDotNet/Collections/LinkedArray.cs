/*
 * Keeps a doubly linked list inside one growing array of slots, so nodes are array indices rather
 * than objects. Each add takes a slot from AllocateSlot, which reuses the most recently freed slot
 * before extending past highWater. RemoveAt unlinks a slot and pushes it onto that free chain.
 * Every public read or write by index goes through GetSlot's check, and each change bumps version
 * so that a running enumeration throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// A doubly linked list whose nodes live in one array and are named by their index there. An index
/// stays valid until its item is removed (then the slot may be reused by a later add), so callers can
/// keep indices to remove or update items in O(1). Enumeration runs from first to last.
/// </summary>
internal sealed class LinkedArray<T>
    : IEnumerable<T>
{
    /// <summary>
    /// One cell of the array. Unused slots have Value reset to default so they hold no reference,
    /// and their Next links the free slots into a chain.
    /// </summary>
    private struct Slot
    {
        public T Value;
        public int Previous; // -1: none
        public int Next; // -1: none, or the next free slot when not in use
        /// <summary>
        /// False for a slot that was never used or was freed. GetSlot rejects such an index, so a
        /// stale index throws until a later add reuses its slot.
        /// </summary>
        public bool InUse;
    }

    private Slot[] slots = [];
    private int firstIndex = -1;
    private int lastIndex = -1;
    /// <summary>
    /// Head of the chain of freed slots, with the most recently freed first; -1 when the chain is
    /// empty.
    /// </summary>
    private int freeIndex = -1;
    /// <summary>
    /// Slots below this have been handed out since the last Clear. Slots at or above it were never
    /// used, and they are taken in order once the free chain is empty.
    /// </summary>
    private int highWater;
    private int count;
    /// <summary>
    /// Bumped by every add, remove, SetValue and Clear; the enumerator compares it to detect
    /// changes.
    /// </summary>
    private int version;

    public int Count => this.count;

    public bool Any() => this.count > 0;

    public int? FirstIndex => this.firstIndex < 0 ? null : this.firstIndex;

    public int? LastIndex => this.lastIndex < 0 ? null : this.lastIndex;

    public LinkedArrayNode<T>? First => this.firstIndex < 0 ? null : GetNode(this.firstIndex);

    public LinkedArrayNode<T>? Last => this.lastIndex < 0 ? null : GetNode(this.lastIndex);

    public LinkedArrayNode<T> GetNode(int index)
    {
        ref Slot slot = ref GetSlot(index);
        return new LinkedArrayNode<T>(slot.Value, index, ToNullable(slot.Previous), ToNullable(slot.Next));
    }

    public T GetValue(int index) => GetSlot(index).Value;

    public void SetValue(int index, T value)
    {
        GetSlot(index).Value = value;
        ++this.version;
    }

    public int? GetNextIndex(int index) => ToNullable(GetSlot(index).Next);

    public int? GetPreviousIndex(int index) => ToNullable(GetSlot(index).Previous);

    public int AddLast(T value)
    {
        int index = AllocateSlot(value);
        // The ref is taken only after AllocateSlot returns, since that call may replace the slots
        // array when it grows.
        ref Slot slot = ref this.slots[index];
        slot.Previous = this.lastIndex;
        slot.Next = -1;

        // On an empty list the new slot becomes both first and last.
        if (this.lastIndex >= 0)
        {
            this.slots[this.lastIndex].Next = index;
        }
        else
        {
            this.firstIndex = index;
        }

        this.lastIndex = index;
        return index;
    }

    public int AddFirst(T value)
    {
        int index = AllocateSlot(value);
        ref Slot slot = ref this.slots[index];
        slot.Previous = -1;
        slot.Next = this.firstIndex;

        if (this.firstIndex >= 0)
        {
            this.slots[this.firstIndex].Previous = index;
        }
        else
        {
            this.lastIndex = index;
        }

        this.firstIndex = index;
        return index;
    }

    public void RemoveAt(int index)
    {
        ref Slot slot = ref GetSlot(index);

        // The neighbours are relinked before this slot's own links are overwritten below. Example:
        // with a at 0 and b at 1, removing 0 sets firstIndex to 1 and slot 1's Previous to -1.
        if (slot.Previous >= 0)
        {
            this.slots[slot.Previous].Next = slot.Next;
        }
        else
        {
            this.firstIndex = slot.Next;
        }

        if (slot.Next >= 0)
        {
            this.slots[slot.Next].Previous = slot.Previous;
        }
        else
        {
            this.lastIndex = slot.Previous;
        }

        slot.Value = default!;
        slot.InUse = false;
        slot.Previous = -1;
        // The freed slot becomes the head of the free chain, so in the example above the next add
        // reuses index 0.
        slot.Next = this.freeIndex;
        this.freeIndex = index;
        --this.count;
        ++this.version;
    }

    public void Clear()
    {
        // Zeroing marks every slot unused and drops held values. The array keeps its length, so
        // its storage is not given back.
        Array.Clear(this.slots);
        this.firstIndex = -1;
        this.lastIndex = -1;
        this.freeIndex = -1;
        this.highWater = 0;
        this.count = 0;
        ++this.version;
    }

    public IEnumerator<T> GetEnumerator()
    {
        int version = this.version;

        // The version is captured when enumeration starts. It is checked before each item, so a
        // change between items throws on the next MoveNext.
        for (int index = this.firstIndex; index >= 0; index = this.slots[index].Next)
        {
            if (version != this.version)
            {
                throw new InvalidOperationException("The collection was changed during enumeration");
            }

            yield return this.slots[index].Value;
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private int AllocateSlot(T value)
    {
        int index;

        if (this.freeIndex >= 0)
        {
            index = this.freeIndex;
            this.freeIndex = this.slots[index].Next;
        }
        else
        {
            if (this.highWater == this.slots.Length)
            {
                // Capacity doubles from a minimum of 4: 0, 4, 8, 16.
                Array.Resize(ref this.slots, Math.Max(4, this.slots.Length * 2));
            }

            index = this.highWater++;
        }

        ref Slot slot = ref this.slots[index];
        slot.Value = value;
        slot.InUse = true;
        ++this.count;
        ++this.version;
        return index;
    }

    private ref Slot GetSlot(int index)
    {
        // The unsigned cast also sends negative indices to the throw.
        if ((uint)index >= (uint)this.highWater || !this.slots[index].InUse)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, "no item at this index");
        }

        return ref this.slots[index];
    }

    private static int? ToNullable(int index) => index < 0 ? null : index;
}
