/*
 * Selection outline animation: disabled, low frame rate, or high frame rate.
 */
namespace PaintDotNet.Canvas;

internal enum SelectionAnimationMode
{
    Disabled,
    LowFramerate,
    HighFramerate
}
