/*
 * Two behaviors, continue or disable, for an animation when idle.
 */
namespace PaintDotNet.Animation;

internal enum AnimationIdleBehavior
{
    Continue,
    Disable,
}
