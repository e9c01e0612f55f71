/*
 * Wraps the library's reversal transition for a given duration. Like the constant transition, it
 * keeps no values of its own and derives directly from AnimationTransition.
 */
namespace PaintDotNet.Animation
{
    public sealed class ReversalAnimationTransition
        : AnimationTransition
    {
        public ReversalAnimationTransition(AnimationSeconds duration)
            : this(AnimationService.Instance, duration)
        {
        }

        internal ReversalAnimationTransition(IAnimationTransitionLibrary factory, AnimationSeconds duration)
            : base(factory.CreateReversalTransition(duration))
        {
        }
    }
}
