/*
 * Possible outcomes of scheduling a storyboard, from failure to deferral.
 */
namespace PaintDotNet.Animation;

internal enum AnimationSchedulingResult
{
    UnexpectedFailure = 0,
    InsufficientPriority = 1,
    AlreadyScheduled = 2,
    Succeeded = 3,
    Deferred = 4,
}
