/*
 * Creates the standard transition shapes. Each call returns a new IAnimationTransition that a
 * storyboard can then apply to a variable. Most take an AnimationSeconds duration and a value to
 * end at. CreateLinearTransitionFromSpeed and CreateParabolicTransitionFromAcceleration take no
 * duration at all.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation;

// Members as implemented by UIAnimationTransitionLibrary.cs and forwarded by
// IAnimationServiceProxy.cs.
public interface IAnimationTransitionLibrary
    : IObjectRef
{
    IAnimationTransition CreateAccelerateDecelerateTransition(AnimationSeconds duration, double finalValue, double accelerationRatio, double decelerationRatio);

    /// <summary>
    /// Takes only a duration with no target value, as CreateReversalTransition does.
    /// </summary>
    IAnimationTransition CreateConstantTransition(AnimationSeconds duration);

    IAnimationTransition CreateCubicTransition(AnimationSeconds duration, double finalValue, double finalVelocity);

    /// <summary>
    /// Takes two times, a delay before the change to finalValue and a hold after it, instead of one
    /// duration.
    /// </summary>
    IAnimationTransition CreateDiscreteTransition(AnimationSeconds delay, double finalValue, AnimationSeconds hold);

    IAnimationTransition CreateInstantaneousTransition(double finalValue);

    IAnimationTransition CreateLinearTransition(AnimationSeconds duration, double finalValue);

    /// <summary>
    /// No duration is passed; the transition's length follows from speed and the distance to
    /// finalValue.
    /// </summary>
    IAnimationTransition CreateLinearTransitionFromSpeed(double speed, double finalValue);

    IAnimationTransition CreateParabolicTransitionFromAcceleration(double finalValue, double finalVelocity, double acceleration);

    IAnimationTransition CreateReversalTransition(AnimationSeconds duration);

    IAnimationTransition CreateSinusoidalTransitionFromRange(AnimationSeconds duration, double minimumValue, double maximumValue, AnimationSeconds period, AnimationSlope slope);

    IAnimationTransition CreateSinusoidalTransitionFromVelocity(AnimationSeconds duration, AnimationSeconds period);

    /// <summary>
    /// The duration given is a maximum rather than a fixed length.
    /// </summary>
    IAnimationTransition CreateSmoothStopTransition(AnimationSeconds maximumDuration, double finalValue);
}
