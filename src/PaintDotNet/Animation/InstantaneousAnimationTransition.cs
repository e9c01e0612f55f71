/*
 * Wraps the library's instantaneous transition, which takes only a final value and no duration.
 * That value goes both to the library and to the base, so FinalValue can report it.
 */
namespace PaintDotNet.Animation
{
    public sealed class InstantaneousAnimationTransition
        : AnimationTransitionWithFinalValue
    {
        public InstantaneousAnimationTransition(double finalValue)
            : this(AnimationService.Instance, finalValue)
        {
        }

        internal InstantaneousAnimationTransition(IAnimationTransitionLibrary factory, double finalValue)
            : base(factory.CreateInstantaneousTransition(finalValue), finalValue)
        {
        }
    }
}
