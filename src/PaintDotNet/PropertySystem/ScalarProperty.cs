/*
 * Base for numeric properties confined to an inclusive range, comparing only through
 * IComparable<T>. The constructor refuses an inverted range or an out-of-range default before
 * storing the bounds. Validation accepts values equal to either bound, and clamping snaps a value
 * that lies below or above to the nearer bound.
 */
using System;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A property holding a number within an inclusive range [MinValue, MaxValue].
    /// </summary>
    public abstract class ScalarProperty<T>
        : Property<T>
        where T : struct, IComparable<T>
    {
        private readonly T minValue;
        private readonly T maxValue;

        public T MinValue => this.minValue;

        public T MaxValue => this.maxValue;

        protected ScalarProperty(object name, T defaultValue, T minValue, T maxValue, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, defaultValue, readOnly, vvfResult)
        {
            // Equal bounds are allowed and leave exactly one valid value.
            if (minValue.CompareTo(maxValue) > 0)
            {
                throw new ArgumentOutOfRangeException(nameof(minValue), "minValue must be less than or equal to maxValue");
            }

            if (defaultValue.CompareTo(minValue) < 0 || defaultValue.CompareTo(maxValue) > 0)
            {
                throw new ArgumentOutOfRangeException(nameof(defaultValue), "defaultValue must be within [minValue, maxValue]");
            }

            this.minValue = minValue;
            this.maxValue = maxValue;
        }

        protected ScalarProperty(ScalarProperty<T> copyMe, ScalarProperty<T> sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
            // The bounds are copied with the base state so clones validate and clamp alike.
            this.minValue = copyMe.minValue;
            this.maxValue = copyMe.maxValue;
        }

        protected override bool OnValidateNewValueT(T newValue)
        {
            return newValue.CompareTo(this.minValue) >= 0 && newValue.CompareTo(this.maxValue) <= 0;
        }

        protected override T OnClampNewValueT(T newValue)
        {
            // With the range [0, 10], -3 returns 0, 12 returns 10 and 7 passes through.
            if (newValue.CompareTo(this.minValue) < 0)
            {
                return this.minValue;
            }

            if (newValue.CompareTo(this.maxValue) > 0)
            {
                return this.maxValue;
            }

            return newValue;
        }
    }
}
