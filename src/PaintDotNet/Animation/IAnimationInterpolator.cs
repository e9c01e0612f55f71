using PaintDotNet.ComponentModel;
using System.Diagnostics;

namespace PaintDotNet.Animation;

// Members as called by CUIAnimationInterpolatorCcw (the COM wrapper that hands a managed
// interpolator to the animation manager), one for each IUIAnimationInterpolator method.
public interface IAnimationInterpolator
    : IObjectRef
{
    /// <summary>
    /// Called by the animation manager before the other members, with the animated variable's
    /// value and velocity at the moment the transition starts.
    /// </summary>
    void SetInitialValueAndVelocity(double initialValue, double initialVelocity);

    AnimationSeconds Duration { get; set; }

    double FinalValue { get; }

    /// <summary>
    /// The value at the given offset from the start of the transition.
    /// </summary>
    double InterpolateValue(AnimationSeconds offset);

    /// <summary>
    /// The velocity (rate of change of the value) at the given offset from the start of the
    /// transition.
    /// </summary>
    double InterpolateVelocity(AnimationSeconds offset);

    /// <summary>
    /// Which aspects of the transition change when the initial value changes.
    /// </summary>
    AnimationDependencies InitialValueDependencies { get; }

    /// <summary>
    /// Which aspects of the transition change when the initial velocity changes.
    /// </summary>
    AnimationDependencies InitialVelocityDependencies { get; }

    /// <summary>
    /// Which aspects of the transition change when the duration changes.
    /// </summary>
    AnimationDependencies DurationDependencies { get; }
}
