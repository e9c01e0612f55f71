/*
 * Wraps a parabolic transition that the library builds from a final value, a final velocity and an
 * acceleration, with no duration argument. The base classes store the first two.
 */
namespace PaintDotNet.Animation
{
    public sealed class ParabolicFromAccelerationAnimationTransition
        : AnimationTransitionWithFinalVelocity
    {
        public double Acceleration { get; private set; }

        public ParabolicFromAccelerationAnimationTransition(double finalValue, double finalVelocity, double acceleration)
            : this(AnimationService.Instance, finalValue, finalVelocity, acceleration)
        {
        }

        internal ParabolicFromAccelerationAnimationTransition(IAnimationTransitionLibrary factory, double finalValue, double finalVelocity, double acceleration)
            : base(factory.CreateParabolicTransitionFromAcceleration(finalValue, finalVelocity, acceleration), finalValue, finalVelocity)
        {
            // The acceleration is set after the base chain has set FinalValue and FinalVelocity,
            // so all three can be read once construction returns.
            this.Acceleration = acceleration;
        }
    }
}
