/*
 * Declares the animation manager's operations: creating variables and storyboards, scheduling
 * transitions, pausing, resuming, updating and shutting down. Most operations report failure
 * through a returned InteropErrorInfo rather than by throwing. Members marked internal can be
 * reached only from inside this assembly.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationManagerProxy.cs.
public interface IAnimationManager
    : IObjectRef
{
    internal AnimationMode InitialServiceMode { get; }

    internal AnimationManagerStatus Status { get; }

    void SetManagerEventHandler(IAnimationManagerEventHandler handler);

    InteropErrorInfo TryAbandonAllStoryboards();

    InteropErrorInfo TryCreateAnimationVariable(double initialValue, out IAnimationVariable variable);

    InteropErrorInfo TryCreateStoryboard(out IAnimationStoryboard storyboard);

    InteropErrorInfo TryFinishAllStoryboards(AnimationSeconds completionDeadline);

    InteropErrorInfo TryPause();

    InteropErrorInfo TryResume();

    /// <summary>
    /// timeNow is supplied by the caller, so scheduling and TryUpdate follow the caller's clock
    /// rather than reading one of their own.
    /// </summary>
    InteropErrorInfo TryScheduleTransition(IAnimationVariable variable, IAnimationTransition transition, AnimationSeconds timeNow);

    internal InteropErrorInfo TrySetAnimationMode(AnimationMode mode);

    InteropErrorInfo TryShutdown();

    internal InteropErrorInfo TryUpdate(AnimationSeconds timeNow, out AnimationUpdateResult result);
}
