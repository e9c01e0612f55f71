/*
 * Event arguments reporting that a strip item moved from one index to another; the cache re-checks
 * positions from the lower of the two indexes.
 */
using System;

namespace PaintDotNet.Controls;

internal sealed class VerticalImageStripItemMovedEventArgs
    : EventArgs
{
    public VerticalImageStrip.Item Item { get; private set; }

    public int OldIndex { get; private set; }

    public int NewIndex { get; private set; }

    public VerticalImageStripItemMovedEventArgs(VerticalImageStrip.Item item, int oldIndex, int newIndex)
    {
        Item = item;
        OldIndex = oldIndex;
        NewIndex = newIndex;
    }
}
