/*
 * Two effects of a priority comparison on an animation: failure or delay.
 */
namespace PaintDotNet.Animation;

internal enum AnimationPriorityEffect
{
    Failure = 0,
    Delay = 1,
}
