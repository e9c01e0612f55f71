using System;

namespace PaintDotNet.Animation;

// Members as forwarded by AnimationServiceProxy.cs.
internal interface IAnimationService
    : IAnimationManager, IAnimationTimer, IAnimationTransitionFactory, IAnimationTransitionLibrary
{
    AnimationManagerStatus Status { get; }

    event ValueChangedEventHandler<AnimationManagerStatus> StatusChanged;

    InteropErrorInfo TryAbandonAllStoryboards();

    InteropErrorInfo TryCreateAnimationVariable(double initialValue, out IAnimationVariable result);

    InteropErrorInfo TryCreateStoryboard(out IAnimationStoryboard result);

    InteropErrorInfo TryFinishAllStoryboards(AnimationSeconds completionDeadline);

    InteropErrorInfo TryPause();

    InteropErrorInfo TryResume();

    InteropErrorInfo TryScheduleTransition(IAnimationVariable variable, IAnimationTransition transition, AnimationSeconds timeNow);

    InteropErrorInfo TrySetAnimationMode(AnimationMode mode);

    InteropErrorInfo TryShutdown();

    InteropErrorInfo TryUpdate(AnimationSeconds timeNow, out AnimationUpdateResult result);

    bool IsEnabled { get; set; }

    AnimationSeconds Time { get; }

    IAnimationTransition CreateTransition(IAnimationInterpolator interpolation);

    IAnimationTransition CreateAccelerateDecelerateTransition(AnimationSeconds duration, double finalValue, double accelerationRatio, double decelerationRatio);

    IAnimationTransition CreateConstantTransition(AnimationSeconds duration);

    IAnimationTransition CreateCubicTransition(AnimationSeconds duration, double finalValue, double finalVelocity);

    IAnimationTransition CreateDiscreteTransition(AnimationSeconds delay, double finalValue, AnimationSeconds hold);

    IAnimationTransition CreateInstantaneousTransition(double finalValue);

    IAnimationTransition CreateLinearTransition(AnimationSeconds duration, double finalValue);

    IAnimationTransition CreateLinearTransitionFromSpeed(double speed, double finalValue);

    IAnimationTransition CreateParabolicTransitionFromAcceleration(double finalValue, double finalVelocity, double acceleration);

    IAnimationTransition CreateReversalTransition(AnimationSeconds duration);

    IAnimationTransition CreateSinusoidalTransitionFromRange(AnimationSeconds duration, double minimumValue, double maximumValue, AnimationSeconds period, AnimationSlope slope);

    IAnimationTransition CreateSinusoidalTransitionFromVelocity(AnimationSeconds duration, AnimationSeconds period);

    IAnimationTransition CreateSmoothStopTransition(AnimationSeconds maximumDuration, double finalValue);

    AnimationMode ServiceMode { get; }
}
