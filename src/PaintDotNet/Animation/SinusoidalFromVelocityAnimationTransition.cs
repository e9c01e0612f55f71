/*
 * Wraps a sinusoidal transition built from only a duration and a period. The base keeps the
 * period, while the duration is handed to the library and not stored on this object.
 */
namespace PaintDotNet.Animation
{
    public sealed class SinusoidalFromVelocityAnimationTransition
        : SinusoidalAnimationTransition
    {
        public SinusoidalFromVelocityAnimationTransition(AnimationSeconds duration, AnimationSeconds period)
            : this(AnimationService.Instance, duration, period)
        {
        }

        internal SinusoidalFromVelocityAnimationTransition(IAnimationTransitionLibrary factory, AnimationSeconds duration, AnimationSeconds period)
            : base(factory.CreateSinusoidalTransitionFromVelocity(duration, period), period)
        {
        }
    }
}
