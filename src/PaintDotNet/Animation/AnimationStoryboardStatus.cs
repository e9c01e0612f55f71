/*
 * Lifecycle states a storyboard can report, from building to finished.
 */
namespace PaintDotNet.Animation;

internal enum AnimationStoryboardStatus
{
    Building = 0,
    Scheduled = 1,
    Cancelled = 2,
    Playing = 3,
    Truncated = 4,
    Finished = 5,
    Ready = 6,
    InsufficientPriority = 7
}
