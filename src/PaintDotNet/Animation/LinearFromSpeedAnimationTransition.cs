/*
 * Wraps a linear transition whose library call takes a speed in place of a duration, along with
 * the final value. Both numbers are kept for reading back: the speed in Speed, the value in the
 * base.
 */
namespace PaintDotNet.Animation
{
    public sealed class LinearFromSpeedAnimationTransition
        : AnimationTransitionWithFinalValue
    {
        public double Speed { get; private set; }

        public LinearFromSpeedAnimationTransition(double speed, double finalValue)
            : this(AnimationService.Instance, speed, finalValue)
        {
        }

        internal LinearFromSpeedAnimationTransition(IAnimationTransitionLibrary factory, double speed, double finalValue)
            : base(factory.CreateLinearTransitionFromSpeed(speed, finalValue), finalValue)
        {
            this.Speed = speed;
        }
    }
}
