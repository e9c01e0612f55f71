/*
 * Animated scalar holding a double whose raw form is the value itself, so both conversions return
 * their input unchanged and equality uses double.Equals.
 */
namespace PaintDotNet.Animation
{
    internal sealed class AnimatedDouble
        : AnimatedScalar<double>
    {
        public AnimatedDouble()
            : this(0)
        {
        }

        public AnimatedDouble(double initialValue)
            : this(initialValue, null)
        {
        }

        public AnimatedDouble(double initialValue, object? tag)
            : base(AnimatedValue.VariableChangedEvent.Value, initialValue, tag)
        {
        }

        protected override bool AreValuesEqual(double x, double y)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so a NaN value compares equal
            // to itself.
            return x.Equals(y);
        }

        protected override double ConvertFromRaw(double rawValue)
        {
            return rawValue;
        }

        protected override double ConvertToRaw(double value)
        {
            return value;
        }
    }
}
