/*
 * Pooled event arguments for an item about to move between two indices, carrying a flag a handler
 * can set to request cancellation.
 */
using ImageItem = PaintDotNet.Controls.ImageStrip.ImageItem;

namespace PaintDotNet.Controls;

internal sealed class ImageStripImageItemMovingEventArgs
    : PooledEventArgs<ImageStripImageItemMovingEventArgs, ImageItem, int, int, bool>
{
    /// <summary>
    /// Each instance handed out starts with Cancel false, so a stale value from an earlier pooled
    /// use does not carry over.
    /// </summary>
    public static new ImageStripImageItemMovingEventArgs Get(ImageItem item, int oldIndex, int newIndex) => PooledEventArgs<ImageStripImageItemMovingEventArgs, ImageItem, int, int, bool>.Get(item, oldIndex, newIndex, false);

    public ImageItem Item
    {
        get => this.Value1;
        private set => this.Value1 = value;
    }

    public int OldIndex
    {
        get => this.Value2;
        private set => this.Value2 = value;
    }

    public int NewIndex
    {
        get => this.Value3;
        private set => this.Value3 = value;
    }

    /// <summary>
    /// Public setter, unlike the other properties, so handlers can write the flag back to the
    /// raiser.
    /// </summary>
    public bool Cancel
    {
        get => this.Value4;
        set => this.Value4 = value;
    }
}
