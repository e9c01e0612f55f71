/*
 * Keeps running indexes over an ImageStrip's items so callers need no full scan: which items are
 * selected, which lack an image, which sit away from their natural render slot, and which items
 * occupy each render slot value. The constructor subscribes to the strip's add, remove, move and
 * expiring-item events. Each tracked item's Changed and RenderSlot.ValueChanged events then keep
 * the sets current. Each path that alters slot tracking ends by recomputing
 * AreAnyRenderSlotsAnimating, which raises its event only when the flag flips.
 */
using PaintDotNet.Animation;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Controls;

internal sealed class ImageStripCache
{
    private readonly ImageStrip imageStrip;
    private readonly SnapshottableHashSet<ImageStrip.ImageItem> selectedItems = [];
    private readonly SnapshottableHashSet<ImageStrip.ImageItem> itemsWithoutImage = [];
    private readonly SnapshottableHashSet<ImageStrip.ImageItem> itemsNotAtNaturalRenderSlot = [];
    /// <summary>
    /// Keys sort from largest to smallest through the inverted comparer, and several items can
    /// share one key.
    /// </summary>
    private readonly MultiValueSetSortedDictionary<double, ImageStrip.ImageItem> renderSlotToItemMap;
    /// <summary>
    /// Maps each RenderSlot animated value back to its item, so OnRenderSlotValueChanged can
    /// recover the item from the event sender; lookup is by object reference, not by value
    /// equality.
    /// </summary>
    private readonly Dictionary<IAnimatedValue<double>, ImageStrip.ImageItem> animatedValueToItemMap = new(ObjectRefIdentityEqualityComparer<IAnimatedValue<double>>.Instance);
    /// <summary>
    /// -1 means no pointer-over index has been stored yet.
    /// </summary>
    private int previousPointerOverImageIndex = -1;
    /// <summary>
    /// Items being animated out; they get render slot indexing but never enter the selection or
    /// missing-image sets.
    /// </summary>
    private readonly HashSet<ImageStrip.ImageItem> expiringItems = [];

    public ImageStripCache(ImageStrip imageStrip)
    {
        this.imageStrip = imageStrip;
        this.renderSlotToItemMap = new(InvertedComparer<double>.Instance);

        this.imageStrip.ImageItemAdded += OnImageItemAdded;
        this.imageStrip.ImageItemRemoved += OnImageItemRemoved;
        this.imageStrip.ImageItemMoved += OnImageItemMoved;
        this.imageStrip.ExpiringImageItemAdded += OnExpiringImageItemAdded;
        this.imageStrip.ExpiringImageItemRemoved += OnExpiringImageItemRemoved;
    }

    /// <summary>
    /// Inserting at an index shifts every later item up by one, so natural slots are rechecked from
    /// that index to the end.
    /// </summary>
    private void OnImageItemAdded(object? sender, ValueEventArgs<(ImageStrip.ImageItem item, int index)> e)
    {
        this.AddItemTracking(e.Value.item);
        this.UpdateItemsRenderSlotPositionTracking(e.Value.index);
    }

    /// <summary>
    /// After the item is dropped, every item from its former index onward has moved down by one and
    /// is rechecked; removing the last item gives an empty range.
    /// </summary>
    private void OnImageItemRemoved(object? sender, ValueEventArgs<(ImageStrip.ImageItem item, int index)> e)
    {
        this.RemoveItemTracking(e.Value.item);
        this.UpdateItemsRenderSlotPositionTracking(e.Value.index);
    }

    /// <summary>
    /// The recheck runs from the lower index to the end; moving an item from 5 to 2 in a strip of 8
    /// rechecks indices 2 through 7.
    /// </summary>
    private void OnImageItemMoved(object? sender, ImageStripImageItemMovedEventArgs e)
    {
        int firstIndex = Math.Min(e.OldIndex, e.NewIndex);
        int count = this.imageStrip.ImageItemCount - firstIndex;
        this.UpdateItemsRenderSlotPositionTracking(firstIndex, count);
    }

    private void OnExpiringImageItemAdded(object? sender, ValueEventArgs<ImageStrip.ImageItem> e)
    {
        this.AddExpiringItem(e.Value);
    }

    private void OnExpiringImageItemRemoved(object? sender, ValueEventArgs<ImageStrip.ImageItem> e)
    {
        this.RemoveExpiringItem(e.Value);
    }

    public bool HasAnySelectedItem => this.selectedItems.Count > 0;

    public bool HasItemsWithoutImage => this.itemsWithoutImage.Count > 0;

    public int PreviousPointerOverImageIndex => this.previousPointerOverImageIndex;

    public void SetPointerOverImageIndex(int index)
    {
        this.previousPointerOverImageIndex = index;
    }

    /// <summary>
    /// Compares against the last stored index, so the first call with 0 after construction returns
    /// true because the stored value is -1.
    /// </summary>
    public bool HasPointerMovedToNewItem(int currentIndex)
    {
        return this.previousPointerOverImageIndex != currentIndex;
    }

    /// <summary>
    /// With descending keys FirstKey is the largest slot value: slots 0, 1.5 and 3 give 3; an empty
    /// map gives 0.
    /// </summary>
    public double GetMaxRenderSlotValue()
    {
        if (this.renderSlotToItemMap.Count == 0)
        {
            return 0;
        }

        return this.renderSlotToItemMap.FirstKey;
    }

    /// <summary>
    /// Returns an immutable snapshot, so callers can iterate while the live set keeps changing.
    /// </summary>
    public ImmutableHashSet<ImageStrip.ImageItem> EnumerateItemsWithoutImage() => this.itemsWithoutImage.GetSnapshot();

    public event EventHandler? AreAnyRenderSlotsAnimatingChanged;
    private void OnAreAnyRenderSlotsAnimatingChanged() => this.AreAnyRenderSlotsAnimatingChanged.Raise(this);
    public bool AreAnyRenderSlotsAnimating
    {
        get => field;
        private set
        {
            if (value != field)
            {
                field = value;
                this.OnAreAnyRenderSlotsAnimatingChanged();
            }
        }
    }

    /// <summary>
    /// True while any live item is off its natural slot or any expiring item still exists.
    /// </summary>
    private void UpdateAreAnyRenderSlotsAnimating()
    {
        this.AreAnyRenderSlotsAnimating = this.itemsNotAtNaturalRenderSlot.Count > 0 || this.expiringItems.Count > 0;
    }

    public ImmutableHashSet<ImageStrip.ImageItem> EnumerateSelectedItems() => this.selectedItems.GetSnapshot();

    public ImmutableHashSet<ImageStrip.ImageItem> EnumerateItemsNotAtNaturalRenderSlot() => this.itemsNotAtNaturalRenderSlot.GetSnapshot();

    /// <summary>
    /// Lookup uses the exact double key, so a slot of 1.25 matches only items whose RenderSlot
    /// currently holds exactly 1.25.
    /// </summary>
    public bool TryGetItemsAtRenderSlot(
        double renderSlot,
        [NotNullWhen(true)] out IReadOnlySet<ImageStrip.ImageItem>? items)
    {
        return this.renderSlotToItemMap.TryGetValue(renderSlot, out items);
    }

    /// <summary>
    /// The item is indexed under its current slot value before its events are hooked, so the first
    /// ValueChanged finds the mapping it must remove.
    /// </summary>
    private void AddItemTracking(ImageStrip.ImageItem item)
    {
        if (item.IsSelected)
        {
            this.selectedItems.Add(item);
        }

        if (!item.HasImage)
        {
            this.itemsWithoutImage.Add(item);
        }

        double renderSlotPosition = item.RenderSlot.Value;
        this.renderSlotToItemMap.Add(renderSlotPosition, item);

        this.animatedValueToItemMap[item.RenderSlot] = item;

        this.UpdateItemRenderSlotPositionTracking(item);

        item.Changed += this.OnItemChanged;
        item.RenderSlot.ValueChanged += this.OnRenderSlotValueChanged;
    }

    /// <summary>
    /// Handlers are detached first so no later slot change rekeys a removed item. If the map holds
    /// the item under neither Value nor PreviousValue, or its RenderSlot is missing from the
    /// reference map, InternalErrorException is thrown.
    /// </summary>
    private void RemoveItemTracking(ImageStrip.ImageItem item)
    {
        item.RenderSlot.ValueChanged -= this.OnRenderSlotValueChanged;
        item.Changed -= this.OnItemChanged;

        this.selectedItems.Remove(item);
        this.itemsWithoutImage.Remove(item);
        this.itemsNotAtNaturalRenderSlot.Remove(item);

        var renderSlotValue = item.RenderSlot.Value;
        bool removedFromRenderSlotToItem = this.renderSlotToItemMap.Remove(renderSlotValue, item);
        if (!removedFromRenderSlotToItem)
        {
            // pray this never happens
            var previousRenderSlotValue = item.RenderSlot.PreviousValue;
            if (!this.renderSlotToItemMap.Remove(previousRenderSlotValue, item))
            {
                throw new InternalErrorException("Couldn't find the item in the renderSlotToItemMap");
            }
        }

        if (!this.animatedValueToItemMap.Remove(item.RenderSlot))
        {
            throw new InternalErrorException("Couldn't find the item's RenderSlot in the animatedValueToItemMap");
        }

        var imageItemCount = this.imageStrip.ImageItemCount;

        this.UpdateAreAnyRenderSlotsAnimating();
    }

    /// <summary>
    /// A duplicate Add returns early, so an item reported as expiring twice is indexed once; only
    /// slot indexing and ValueChanged are hooked, not Changed.
    /// </summary>
    private void AddExpiringItem(ImageStrip.ImageItem expiringItem)
    {
        if (!this.expiringItems.Add(expiringItem))
        {
            return;
        }

        double renderSlotValue = expiringItem.RenderSlot.Value;
        this.renderSlotToItemMap.Add(renderSlotValue, expiringItem);

        this.animatedValueToItemMap[expiringItem.RenderSlot] = expiringItem;

        expiringItem.RenderSlot.ValueChanged += this.OnRenderSlotValueChanged;

        this.UpdateAreAnyRenderSlotsAnimating();
    }

    /// <summary>
    /// Items not in the expiring set are ignored; otherwise the same Value then PreviousValue
    /// lookup as RemoveItemTracking applies.
    /// </summary>
    private void RemoveExpiringItem(ImageStrip.ImageItem expiringItem)
    {
        if (!this.expiringItems.Remove(expiringItem))
        {
            return;
        }

        expiringItem.RenderSlot.ValueChanged -= this.OnRenderSlotValueChanged;

        var renderSlotValue = expiringItem.RenderSlot.Value;
        bool removed = this.renderSlotToItemMap.Remove(renderSlotValue, expiringItem);
        if (!removed)
        {
            // pray this never happens
            var previousRenderSlotValue = expiringItem.RenderSlot.PreviousValue;
            if (!this.renderSlotToItemMap.Remove(previousRenderSlotValue, expiringItem))
            {
                throw new InternalErrorException("Couldn't find the item in the renderSlotToItemMap");
            }
        }

        if (!this.animatedValueToItemMap.Remove(expiringItem.RenderSlot))
        {
            throw new InternalErrorException("Couldn't find the item's RenderSlot in the animatedValueToItemMap");
        }

        this.UpdateAreAnyRenderSlotsAnimating();
    }

    /// <summary>
    /// Membership is rebuilt from the item's current flags, so the handler is correct whatever
    /// property changed; senders that are not items are ignored.
    /// </summary>
    private void OnItemChanged(object? sender, EventArgs e)
    {
        if (sender is not ImageStrip.ImageItem item)
        {
            return;
        }

        if (item.IsSelected)
        {
            this.selectedItems.Add(item);
        }
        else
        {
            this.selectedItems.Remove(item);
        }

        if (item.HasImage)
        {
            this.itemsWithoutImage.Remove(item);
        }
        else
        {
            this.itemsWithoutImage.Add(item);
        }
    }

    /// <summary>
    /// Rekeys the item from e.OldValue to e.NewValue, so a slot moving from 2 to 2.5 leaves the map
    /// with the item only under 2.5; a missing old mapping throws.
    /// </summary>
    private void OnRenderSlotValueChanged(object? sender, AnimatedValueChangedEventArgs<double> e)
    {
        if (sender is not IAnimatedValue<double> renderSlot)
        {
            return;
        }

        if (!this.animatedValueToItemMap.TryGetValue(renderSlot, out var item))
        {
            return;
        }

        var oldValue = e.OldValue;
        var newValue = e.NewValue;

        bool removed = this.renderSlotToItemMap.Remove(oldValue, item);
        if (!removed)
        {
            throw new InternalErrorException("Could not find item's RenderSlot mapping");
        }

        this.renderSlotToItemMap.Add(newValue, item);

        // Only items the strip still indexes (index 0 or more) are compared against a natural
        // slot.
        if (this.imageStrip.ImageItemToItemIndex(item) >= 0)
        { 
            this.UpdateItemRenderSlotPositionTracking(item);
        }

        this.UpdateAreAnyRenderSlotsAnimating();
    }

    /// <summary>
    /// An item is at its natural slot when RenderSlot.Value equals its index: at index 3, a slot of
    /// 3.0 removes it from the set and 2.6 adds it.
    /// </summary>
    private void UpdateItemRenderSlotPositionTracking(ImageStrip.ImageItem item)
    {
        int index = this.imageStrip.ImageItemToItemIndex(item);
        if (item.RenderSlot.Value == index)
        {
            this.itemsNotAtNaturalRenderSlot.Remove(item);
        }
        else
        {
            this.itemsNotAtNaturalRenderSlot.Add(item);
        }

        this.UpdateAreAnyRenderSlotsAnimating();
    }

    private void UpdateItemsRenderSlotPositionTracking(int startIndex)
    {
        this.UpdateItemsRenderSlotPositionTracking(startIndex, this.imageStrip.ImageItemCount - startIndex);
    }

    private void UpdateItemsRenderSlotPositionTracking(int startIndex, int count)
    {
        // The end of the range is exclusive.
        int limit = startIndex + count;

        for (int i = startIndex; i < limit; ++i)
        {
            var item = this.imageStrip.ImageItemIndexToItem(i);
            this.UpdateItemRenderSlotPositionTracking(item);
        }
    }
}
