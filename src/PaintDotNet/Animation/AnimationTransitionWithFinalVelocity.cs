/*
 * Adds the velocity the animated value should have at the end to the final-value base. Both
 * numbers are set once, at construction.
 */
namespace PaintDotNet.Animation
{
    public abstract class AnimationTransitionWithFinalVelocity
        : AnimationTransitionWithFinalValue
    {
        public double FinalVelocity { get; private set; }

        internal AnimationTransitionWithFinalVelocity(IAnimationTransition objectRef, double finalValue, double finalVelocity)
            : base(objectRef, finalValue)
        {
            this.FinalVelocity = finalVelocity;
        }
    }
}
