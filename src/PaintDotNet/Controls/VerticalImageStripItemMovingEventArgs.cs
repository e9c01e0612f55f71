/*
 * Cancelable event arguments describing a pending move of a strip item between indexes; the
 * constructor passes the initial cancel state to CancelEventArgs so handlers can veto the move.
 */
using System.ComponentModel;

namespace PaintDotNet.Controls;

internal sealed class VerticalImageStripItemMovingEventArgs
    : CancelEventArgs
{
    public VerticalImageStrip.Item Item { get; private set; }

    public int OldIndex { get; private set; }

    public int NewIndex { get; private set; }

    public VerticalImageStripItemMovingEventArgs(VerticalImageStrip.Item item, int oldIndex, int newIndex, bool cancel)
        : base(cancel)
    {
        Item = item;
        OldIndex = oldIndex;
        NewIndex = newIndex;
    }
}
