/*
 * Wraps the library's constant transition for a given duration. It records no final value, so it
 * derives straight from AnimationTransition and exposes nothing of its own.
 */
namespace PaintDotNet.Animation
{
    public sealed class ConstantAnimationTransition
        : AnimationTransition
    {
        public ConstantAnimationTransition(AnimationSeconds duration)
            : this(AnimationService.Instance, duration)
        {
        }

        internal ConstantAnimationTransition(IAnimationTransitionLibrary factory, AnimationSeconds duration)
            : base(factory.CreateConstantTransition(duration))
        {
        }
    }
}
