/*
 * One transition. Exposes its duration, whether that duration is known, and whether it belongs to
 * an active storyboard, and lets its starting value and velocity be set.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationTransitionProxy.cs.
public interface IAnimationTransition
    : IObjectRef
{
    AnimationSeconds Duration { get; }

    bool IsDurationKnown { get; }

    bool IsStoryboardActive { get; }

    void SetInitialValue(double value);

    void SetInitialVelocity(double velocity);
}
