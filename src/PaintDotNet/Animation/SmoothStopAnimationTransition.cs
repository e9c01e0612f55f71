/*
 * Wraps the library's smooth-stop transition toward a final value, limited by a maximum duration
 * rather than a fixed one. Both inputs go to the library, and each is kept for reading back.
 */
namespace PaintDotNet.Animation
{
    public sealed class SmoothStopAnimationTransition
        : AnimationTransitionWithFinalValue
    {
        public AnimationSeconds MaximumDuration { get; private set; }

        public SmoothStopAnimationTransition(AnimationSeconds maximumDuration, double finalValue)
            : this(AnimationService.Instance, maximumDuration, finalValue)
        {
        }

        internal SmoothStopAnimationTransition(IAnimationTransitionLibrary factory, AnimationSeconds maximumDuration, double finalValue)
            : base(factory.CreateSmoothStopTransition(maximumDuration, finalValue), finalValue)
        {
            this.MaximumDuration = maximumDuration;
        }
    }
}
