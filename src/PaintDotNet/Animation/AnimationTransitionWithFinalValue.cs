/*
 * Base for transitions that end at a known value. The value is stored only for reading back; each
 * subclass passes it to the library separately.
 */
namespace PaintDotNet.Animation
{
    public abstract class AnimationTransitionWithFinalValue
        : AnimationTransition
    {
        public double FinalValue { get; private set; }

        internal AnimationTransitionWithFinalValue(IAnimationTransition objectRef, double finalValue)
            : base(objectRef)
        {
            this.FinalValue = finalValue;
        }
    }
}
