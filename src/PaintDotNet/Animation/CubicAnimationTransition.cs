/*
 * Wraps a cubic transition that the library builds from a duration, a final value and a final
 * velocity. The last two are stored by the base classes. The duration goes only to the library and
 * cannot be read back here.
 */
namespace PaintDotNet.Animation
{
    public sealed class CubicAnimationTransition
        : AnimationTransitionWithFinalVelocity
    {
        public CubicAnimationTransition(AnimationSeconds duration, double finalValue, double finalVelocity)
            : this(AnimationService.Instance, duration, finalValue, finalVelocity)
        {
        }

        internal CubicAnimationTransition(IAnimationTransitionLibrary factory, AnimationSeconds duration, double finalValue, double finalVelocity)
            : base(factory.CreateCubicTransition(duration, finalValue, finalVelocity), finalValue, finalVelocity)
        {
        }
    }
}
