/*
 * Wraps a linear transition that the library builds from a duration and a final value. Only the
 * final value is kept on the object; the duration is not stored anywhere here.
 */
namespace PaintDotNet.Animation
{
    public sealed class LinearAnimationTransition
        : AnimationTransitionWithFinalValue
    {
        public LinearAnimationTransition(AnimationSeconds duration, double finalValue)
            : this(AnimationService.Instance, duration, finalValue)
        {
        }

        internal LinearAnimationTransition(IAnimationTransitionLibrary factory, AnimationSeconds duration, double finalValue)
            : base(factory.CreateLinearTransition(duration, finalValue), finalValue)
        {
        }
    }
}
