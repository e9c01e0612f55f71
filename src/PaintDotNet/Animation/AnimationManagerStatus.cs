/*
 * Idle or busy status values reported for an animation manager.
 */
namespace PaintDotNet.Animation;

internal enum AnimationManagerStatus
{
    Idle = 0,
    Busy = 1
}
