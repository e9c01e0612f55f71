/*
 * Pooled event arguments for an item change, exposing the pooled base's two values as the change
 * reason and the animated-value change reason.
 */
using PaintDotNet.Animation;

namespace PaintDotNet.Controls;

internal sealed class VerticalImageStripImageItemChangedEventArgs
    : PooledEventArgs<VerticalImageStripImageItemChangedEventArgs, VerticalImageStripImageItemChangedReason, AnimatedValueChangedReason>
{
    public VerticalImageStripImageItemChangedReason Reason => Value1;

    public AnimatedValueChangedReason AnimatedValueChangeReason => Value2;
}
