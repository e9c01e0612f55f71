/*
 * Wraps a transition that speeds up and then slows down toward a final value. The public
 * constructor goes through AnimationService.Instance. The internal constructor asks the given
 * library to build the underlying transition, and the base then stores the final value.
 */
namespace PaintDotNet.Animation
{
    public sealed class AccelerateDecelerateAnimationTransition
        : AnimationTransitionWithFinalValue
    {
        public double AccelerationRatio { get; private set; }
        public double DecelerationRatio { get; private set; }
        public AccelerateDecelerateAnimationTransition(AnimationSeconds duration, double finalValue, double accelerationRatio, double decelerationRatio)
            : this(AnimationService.Instance, duration, finalValue, accelerationRatio, decelerationRatio)
        {
        }

        internal AccelerateDecelerateAnimationTransition(IAnimationTransitionLibrary factory, AnimationSeconds duration, double finalValue, double accelerationRatio, double decelerationRatio)
            : base(factory.CreateAccelerateDecelerateTransition(duration, finalValue, accelerationRatio, decelerationRatio), finalValue)
        {
            // Both ratios are kept only so callers can read them back. They reach the library
            // unchanged, and nothing here checks them.
            this.AccelerationRatio = accelerationRatio;
            this.DecelerationRatio = decelerationRatio;
        }
    }
}
