/*
 * Pooled event arguments carrying why an image item changed, plus the reason its animated value
 * changed.
 */
using PaintDotNet.Animation;
using PaintDotNet.Collections;

namespace PaintDotNet.Controls;

internal sealed class ImageStripImageItemChangedEventArgs
    : PooledEventArgs<
        ImageStripImageItemChangedEventArgs,
        ImageStripImageItemChangedReason,
        AnimatedValueChangedReason>
{
    /// <summary>
    /// Names the pooled Value1 and Value2 slots.
    /// </summary>
    public ImageStripImageItemChangedReason Reason => this.Value1;
    public AnimatedValueChangedReason AnimatedValueChangeReason => this.Value2;
}
