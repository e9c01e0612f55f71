/*
 * Keeps indexes over a VerticalImageStrip's items so callers can query the selected, pointer-over,
 * image-less and out-of-place items, and look items up by render slot, without scanning the strip.
 * The constructor subscribes to the strip's add, remove, move, swap and expiring-item events.
 * Per-item Changed and RenderSlot ValueChanged subscriptions then keep the sets and maps current.
 * Render slot values live in a sorted multimap keyed by slot, and a reverse map from each
 * RenderSlot animated value back to its item routes value-change events. Expiring items enter only
 * the two slot maps, and every query returns an immutable snapshot.
 */
using PaintDotNet.Animation;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Controls;

internal sealed class VerticalImageStripCache
{
    private readonly VerticalImageStrip verticalImageStrip;

    private readonly SnapshottableHashSet<VerticalImageStrip.Item> selectedItems;
    private readonly SnapshottableHashSet<VerticalImageStrip.Item> pointerOverItems;
    private readonly SnapshottableHashSet<VerticalImageStrip.Item> itemsWithoutImage;
    private readonly SnapshottableHashSet<VerticalImageStrip.Item> itemsNotAtNaturalRenderSlot;
    /// <summary>
    /// One slot value can map to several items, and keys are ordered largest first by the inverted
    /// comparer.
    /// </summary>
    private readonly MultiValueSetSortedDictionary<double, VerticalImageStrip.Item> renderSlotToItemMap;
    /// <summary>
    /// Keyed by reference identity, so the lookup in OnRenderSlotValueChanged finds the exact
    /// animated-value instance that raised the event, whatever its Equals does.
    /// </summary>
    private readonly Dictionary<IAnimatedValue<double>, VerticalImageStrip.Item> animatedValueToItemMap = new(ObjectRefIdentityEqualityComparer<IAnimatedValue<double>>.Instance);

    /// <summary>
    /// Guards AddExpiringItem and RemoveExpiringItem so that repeated calls do not add or remove
    /// the same slot mapping twice.
    /// </summary>
    private readonly HashSet<VerticalImageStrip.Item> expiringItems = [];

    public VerticalImageStripCache(VerticalImageStrip verticalImageStrip)
    {
        selectedItems = [];
        pointerOverItems = [];
        itemsWithoutImage = [];
        itemsNotAtNaturalRenderSlot = [];

        this.verticalImageStrip = verticalImageStrip;

        // reverse order so largest slot values are first, which is usually what we want
        renderSlotToItemMap = new MultiValueSetSortedDictionary<double, VerticalImageStrip.Item>(InvertedComparer<double>.Instance);

        this.verticalImageStrip.ItemAdded += OnItemAdded;
        this.verticalImageStrip.ItemRemoved += OnItemRemoved;
        this.verticalImageStrip.ItemMoved += OnItemMoved;
        this.verticalImageStrip.ItemsSwapped += OnItemsSwapped;
        this.verticalImageStrip.ExpiringImageItemAdded += OnExpiringImageItemAdded;
        this.verticalImageStrip.ExpiringImageItemRemoved += OnExpiringImageItemRemoved;
    }

    private void OnItemAdded(object? sender, ValueEventArgs<(VerticalImageStrip.Item item, int index)> e)
    {
        AddItemTracking(e.Value.item);
        // Inserting at an index shifts every later item's natural slot, so every position from
        // that index through the strip's current last item is re-checked.
        UpdateItemsRenderSlotPositionTracking(e.Value.index);
    }

    private void OnItemRemoved(object? sender, ValueEventArgs<(VerticalImageStrip.Item item, int index)> e)
    {
        RemoveItemTracking(e.Value.item);
        // Items after the removed one shift down, so their natural slots change and are re-checked
        // from the removed index on.
        UpdateItemsRenderSlotPositionTracking(e.Value.index);
    }

    private void OnItemMoved(object? sender, VerticalImageStripItemMovedEventArgs e)
    {
        // Only positions from the lower index onward can change; for example, moving from 5 to 2
        // in a 10-item strip re-checks indices 2 through 9.
        int min = Math.Min(e.OldIndex, e.NewIndex);
        int count = verticalImageStrip.ItemCount - min;
        UpdateItemsRenderSlotPositionTracking(min, count);
    }

    private void OnItemsSwapped(object? sender, ValueEventArgs<(VerticalImageStrip.Item first, VerticalImageStrip.Item second)> e)
    {
        // A swap changes only the two items' indices, so no other item needs re-checking.
        UpdateItemRenderSlotPositionTracking(e.Value.first);
        UpdateItemRenderSlotPositionTracking(e.Value.second);
    }

    private void OnExpiringImageItemAdded(object? sender, ValueEventArgs<VerticalImageStrip.Item> e)
    {
        AddExpiringItem(e.Value);
    }

    private void OnExpiringImageItemRemoved(object? sender, ValueEventArgs<VerticalImageStrip.Item> e)
    {
        RemoveExpiringItem(e.Value);
    }

    public bool HasAnySelectedItem => selectedItems.Count > 0;
    public bool HasItemsWithoutImage => itemsWithoutImage.Count > 0;

    public ImmutableHashSet<VerticalImageStrip.Item> EnumerateSelectedItems() => selectedItems.GetSnapshot();

    public ImmutableHashSet<VerticalImageStrip.Item> EnumeratePointerOverItems() => pointerOverItems.GetSnapshot();

    public double GetMaxRenderSlotValue()
    {
        // With the inverted ordering, FirstKey is the largest slot value; an empty map yields 0.
        return renderSlotToItemMap.Count == 0 ? 0 : renderSlotToItemMap.FirstKey;
    }

    public ImmutableHashSet<VerticalImageStrip.Item> EnumerateItemsWithoutImage() => itemsWithoutImage.GetSnapshot();

    public ImmutableHashSet<VerticalImageStrip.Item> EnumerateItemsNotAtNaturalRenderSlot() => itemsNotAtNaturalRenderSlot.GetSnapshot();

    /// <summary>
    /// Lookup is by exact double equality, so an in-between animated value only matches items
    /// stored under that same value.
    /// </summary>
    public bool TryGetItemsAtRenderSlot(double renderSlot, [NotNullWhen(true)] out IReadOnlySet<VerticalImageStrip.Item>? items) =>
        renderSlotToItemMap.TryGetValue(renderSlot, out items);

    private void AddItemTracking(VerticalImageStrip.Item item)
    {
        if (item.IsPointerOver)
        {
            pointerOverItems.Add(item);
        }

        if (item.IsSelected)
        {
            selectedItems.Add(item);
        }

        if (!item.HasImage)
        {
            itemsWithoutImage.Add(item);
        }

        // The item is filed under its current slot value; later changes move it using the old
        // value reported by the ValueChanged event.
        double renderSlotOldValue = item.RenderSlot.Value;
        renderSlotToItemMap.Add(renderSlotOldValue, item);
        animatedValueToItemMap[item.RenderSlot] = item;

        // Compares the slot against the item's strip index, so the item must already be findable
        // in the strip.
        UpdateItemRenderSlotPositionTracking(item);

        item.Changed += OnItemChanged;
        item.RenderSlot.ValueChanged += OnRenderSlotValueChanged;
    }

    private void RemoveItemTracking(VerticalImageStrip.Item item)
    {
        // Unsubscribing first keeps the handlers from touching the maps while the item is being
        // taken out of them.
        item.RenderSlot.ValueChanged -= OnRenderSlotValueChanged;
        item.Changed -= OnItemChanged;

        pointerOverItems.Remove(item);
        selectedItems.Remove(item);
        itemsWithoutImage.Remove(item);
        itemsNotAtNaturalRenderSlot.Remove(item);

        double itemValue = item.RenderSlot.Value;
        // The stored key may lag the current value, so PreviousValue is tried next; if neither key
        // holds the item, the maps are out of sync and this throws.
        if (!renderSlotToItemMap.Remove(itemValue, item))
        {
            // While details are pending about tracking/invalidating the RenderSlot value for items that get removed,
            // this is a mitigation for keeping this mapping in sync.
            double itemPreviousValue = item.RenderSlot.PreviousValue;
            if (!renderSlotToItemMap.Remove(itemPreviousValue, item))
            {
                throw new InternalErrorException("Couldn't find the item in the renderSlotToItemMap");
            }
        }

        if (!animatedValueToItemMap.Remove(item.RenderSlot))
        {
            throw new InternalErrorException("Couldn't find the item's RenderSlot in the animatedValueToItemMap");
        }

        _ = verticalImageStrip.ItemCount;
    }

    private void AddExpiringItem(VerticalImageStrip.Item expiringItem)
    {
        // An item added twice returns here, so the slot map never gets a second entry or a second
        // handler for it.
        if (!expiringItems.Add(expiringItem))
        {
            return;
        }

        double renderSlotValue = expiringItem.RenderSlot.Value;
        renderSlotToItemMap.Add(renderSlotValue, expiringItem);
        animatedValueToItemMap[expiringItem.RenderSlot] = expiringItem;
        expiringItem.RenderSlot.ValueChanged += OnRenderSlotValueChanged;
    }

    public void RemoveExpiringItem(VerticalImageStrip.Item expiringItem)
    {
        // Removing an item that is not tracked as expiring does nothing.
        if (!expiringItems.Remove(expiringItem))
        {
            return;
        }

        expiringItem.RenderSlot.ValueChanged -= OnRenderSlotValueChanged;

        double renderSlotValue = expiringItem.RenderSlot.Value;
        if (!renderSlotToItemMap.Remove(renderSlotValue, expiringItem))
        {
            // While details are pending about tracking/invalidating the RenderSlot value for items that get removed,
            // this is a mitigation for keeping this mapping in sync.
            double renderSlotPreviousValue = expiringItem.RenderSlot.PreviousValue;
            if (!renderSlotToItemMap.Remove(renderSlotPreviousValue, expiringItem))
            {
                throw new InternalErrorException("Couldn't find the item in the renderSlotToItemMap");
            }
        }

        if (!animatedValueToItemMap.Remove(expiringItem.RenderSlot))
        {
            throw new InternalErrorException("Couldn't find the item's RenderSlot in the animatedValueToItemMap");
        }
    }

    private void OnItemChanged(object? sender, VerticalImageStripImageItemChangedEventArgs e)
    {
        if (sender is not VerticalImageStrip.Item vsi)
        {
            return;
        }

        // All three memberships are recomputed from the item's current state whatever the change
        // reason; set Add and Remove are idempotent, so repeated events are harmless.
        if (vsi.IsPointerOver)
        {
            pointerOverItems.Add(vsi);
        }
        else
        {
            pointerOverItems.Remove(vsi);
        }

        if (vsi.IsSelected)
        {
            selectedItems.Add(vsi);
        }
        else
        {
            selectedItems.Remove(vsi);
        }

        if (vsi.HasImage)
        {
            itemsWithoutImage.Remove(vsi);
        }
        else
        {
            itemsWithoutImage.Add(vsi);
        }
    }

    private void OnRenderSlotValueChanged(object? sender, AnimatedValueChangedEventArgs<double> e)
    {
        if (sender is not IAnimatedValue<double> animatedValue)
        {
            return;
        }

        // Ignores animated values no longer mapped, for example ones whose item has been removed.
        if (!animatedValueToItemMap.TryGetValue(animatedValue, out VerticalImageStrip.Item? item))
        {
            return;
        }

        double oldValue = e.OldValue;
        double newValue = e.NewValue;

        // Moves the entry from the old key to the new one; e.OldValue must equal the key the item
        // was stored under, otherwise this throws.
        if (!renderSlotToItemMap.Remove(oldValue, item))
        {
            throw new InternalErrorException("Could not find item's RenderSlot mapping");
        }

        renderSlotToItemMap.Add(newValue, item);

        // A negative index means the strip does not hold the item, as with expiring items, so
        // there is no natural slot to compare.
        if (verticalImageStrip.ItemToItemIndex(item) >= 0)
        {
            UpdateItemRenderSlotPositionTracking(item);
        }
    }

    /// <summary>
    /// An item's natural slot is its index: at index 3, a RenderSlot of 3.0 removes it from the
    /// out-of-place set, while 2.5 partway through an animation adds it.
    /// </summary>
    private void UpdateItemRenderSlotPositionTracking(VerticalImageStrip.Item item)
    {
        int itemIndex = verticalImageStrip.ItemToItemIndex(item);
        if (item.RenderSlot.Value == itemIndex)
        {
            itemsNotAtNaturalRenderSlot.Remove(item);
        }
        else
        {
            itemsNotAtNaturalRenderSlot.Add(item);
        }
    }

    private void UpdateItemsRenderSlotPositionTracking(int startIndex)
    {
        UpdateItemsRenderSlotPositionTracking(startIndex, verticalImageStrip.ItemCount - startIndex);
    }

    private void UpdateItemsRenderSlotPositionTracking(int startIndex, int count)
    {
        // A count of zero or less runs no iterations.
        for (int i = startIndex; i < startIndex + count; ++i)
        {
            VerticalImageStrip.Item item = verticalImageStrip.ItemIndexToItem(i);
            UpdateItemRenderSlotPositionTracking(item);
        }
    }
}
