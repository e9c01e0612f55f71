/*
 * Wraps the library's discrete transition, which is built from a delay, a final value and a hold
 * time. The final value is kept by the base, and the two times are kept here.
 */
namespace PaintDotNet.Animation
{
    public sealed class DiscreteAnimationTransition
        : AnimationTransitionWithFinalValue
    {
        public AnimationSeconds Delay { get; private set; }

        public AnimationSeconds Hold { get; private set; }

        public DiscreteAnimationTransition(AnimationSeconds delay, double finalValue, AnimationSeconds hold)
            : this(AnimationService.Instance, delay, finalValue, hold)
        {
        }

        internal DiscreteAnimationTransition(IAnimationTransitionLibrary factory, AnimationSeconds delay, double finalValue, AnimationSeconds hold)
            : base(factory.CreateDiscreteTransition(delay, finalValue, hold), finalValue)
        {
            // Delay and Hold are assigned after the base constructor has already passed them to
            // the library.
            this.Delay = delay;
            this.Hold = hold;
        }     
    }
}
