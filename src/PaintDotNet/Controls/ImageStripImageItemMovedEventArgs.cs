/*
 * Pooled event arguments reporting that an item moved from one index to another; ImageStripCache
 * reads both indices to choose which items to recheck.
 */
using ImageItem = PaintDotNet.Controls.ImageStrip.ImageItem;

namespace PaintDotNet.Controls;

internal sealed class ImageStripImageItemMovedEventArgs
    : PooledEventArgs<ImageStripImageItemMovedEventArgs, ImageItem, int, int>
{
    /// <summary>
    /// Hides the base Get and forwards to it, so callers pass the item, the old index and the new
    /// index in that order.
    /// </summary>
    public static new ImageStripImageItemMovedEventArgs Get(ImageItem item, int oldIndex, int newIndex) => PooledEventArgs<ImageStripImageItemMovedEventArgs, ImageItem, int, int>.Get(item, oldIndex, newIndex);

    public ImageItem Item
    {
        get => this.Value1;
        private set => this.Value1 = value;
    }

    /// <summary>
    /// Each property reads and writes one pooled value slot.
    /// </summary>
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
}
