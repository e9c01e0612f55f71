/*
 * A storyboard collects transitions on variables and can anchor them to key frames. It is then
 * scheduled, finished, concluded or abandoned. AddKeyFrameAfterTransition and AddKeyFrameAtOffset
 * return the key frames that the AtKeyFrame, BetweenKeyFrames and repeat methods then take.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationStoryboardProxy.cs.
public interface IAnimationStoryboard
    : IObjectRef
{
    AnimationSeconds ElapsedTime { get; }

    internal AnimationStoryboardStatus Status { get; }

    internal AnimationKeyFrame AddKeyFrameAfterTransition(IAnimationTransition transition);

    /// <summary>
    /// The new key frame is placed at offset from a key frame that already exists.
    /// </summary>
    internal AnimationKeyFrame AddKeyFrameAtOffset(AnimationKeyFrame existingKeyFrame, AnimationSeconds offset);

    void AddTransition(IAnimationVariable variable, IAnimationTransition transition);

    internal void AddTransitionAtKeyFrame(IAnimationVariable variable, IAnimationTransition transition, AnimationKeyFrame startKeyFrame);

    internal void AddTransitionBetweenKeyFrames(IAnimationVariable variable, IAnimationTransition transition, AnimationKeyFrame startKeyFrame, AnimationKeyFrame endKeyFrame);

    void HoldVariable(IAnimationVariable variable);

    internal void RepeatBetweenKeyFrames(AnimationKeyFrame startKeyFrame, AnimationKeyFrame endKeyFrame, int repetitionCount);

    void SetStoryboardEventHandler(IAnimationStoryboardEventHandler handler);

    /// <summary>
    /// Only the lifecycle operations return InteropErrorInfo; the building methods return nothing
    /// or a key frame.
    /// </summary>
    InteropErrorInfo TryAbandon();

    InteropErrorInfo TryConclude();

    InteropErrorInfo TryFinish(AnimationSeconds completionDeadline);

    /// <summary>
    /// Returns both an error info and, through result, the outcome of the scheduling.
    /// </summary>
    internal InteropErrorInfo TrySchedule(AnimationSeconds timeNow, out AnimationSchedulingResult result);
}
