/*
 * A floating-point property on ScalarProperty, which keeps the range checks; with no range given
 * it spans double.MinValue to double.MaxValue, so only values beyond those, such as infinities and
 * NaN, fail validation.
 */
namespace PaintDotNet.PropertySystem
{
    public sealed class DoubleProperty
        : ScalarProperty<double>
    {
        public DoubleProperty(object name)
            : this(name, 0.0)
        {
        }

        /// <summary>
        /// Clamping follows ScalarProperty: positive infinity becomes double.MaxValue, and NaN,
        /// which double.CompareTo orders below every number, becomes MinValue.
        /// </summary>
        public DoubleProperty(object name, double defaultValue)
            : this(name, defaultValue, double.MinValue, double.MaxValue)
        {
        }

        public DoubleProperty(object name, double defaultValue, double minValue, double maxValue)
            : this(name, defaultValue, minValue, maxValue, false)
        {
        }

        public DoubleProperty(object name, double defaultValue, double minValue, double maxValue, bool readOnly)
            : this(name, defaultValue, minValue, maxValue, readOnly, DefaultValueValidationFailureResult)
        {
        }

        public DoubleProperty(object name, double defaultValue, double minValue, double maxValue, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, defaultValue, minValue, maxValue, readOnly, vvfResult)
        {
        }

        private DoubleProperty(DoubleProperty copyMe, DoubleProperty sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
        }

        public override Property Clone() => new DoubleProperty(this, this);
    }
}
