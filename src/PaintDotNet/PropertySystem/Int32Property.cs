/*
 * A whole-number property built on ScalarProperty, which supplies the inclusive range checks and
 * clamping; with no range the bounds are int.MinValue and int.MaxValue, so every int is valid.
 */
namespace PaintDotNet.PropertySystem
{
    public sealed class Int32Property
        : ScalarProperty<int>
    {
        public Int32Property(object name)
            : this(name, 0)
        {
        }

        public Int32Property(object name, int defaultValue)
            : this(name, defaultValue, int.MinValue, int.MaxValue)
        {
        }

        /// <summary>
        /// For example, a default of 5 in [0, 10] accepts 0 through 10, and clamping turns 12 into
        /// 10 and -3 into 0.
        /// </summary>
        public Int32Property(object name, int defaultValue, int minValue, int maxValue)
            : this(name, defaultValue, minValue, maxValue, false)
        {
        }

        public Int32Property(object name, int defaultValue, int minValue, int maxValue, bool readOnly)
            : this(name, defaultValue, minValue, maxValue, readOnly, DefaultValueValidationFailureResult)
        {
        }

        public Int32Property(object name, int defaultValue, int minValue, int maxValue, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, defaultValue, minValue, maxValue, readOnly, vvfResult)
        {
        }

        private Int32Property(Int32Property copyMe, Int32Property sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
        }

        public override Property Clone() => new Int32Property(this, this);
    }
}
