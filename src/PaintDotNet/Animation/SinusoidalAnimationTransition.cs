/*
 * Shared base for the two sinusoidal wrappers. It stores the period each subclass passes in,
 * alongside the underlying transition.
 */
namespace PaintDotNet.Animation
{
    public abstract class SinusoidalAnimationTransition
        : AnimationTransition
    {
        public AnimationSeconds Period { get; private set; }

        internal SinusoidalAnimationTransition(IAnimationTransition objectRef, AnimationSeconds period)
            : base(objectRef)
        {
            this.Period = period;
        }
    }
}
