/*
 * Base for settings whose value is a comparable struct confined to an inclusive range. Both
 * constructors reject a minimum above the maximum before storing the bounds, one taking the
 * default directly and one taking it lazily, and validation then accepts only values within
 * MinValue..MaxValue.
 */
using System;

namespace PaintDotNet.Settings
{
    internal abstract class ScalarSetting<TValue>
        : Setting<TValue>
        where TValue
            : struct
            , IComparable<TValue>
    {
        private readonly TValue minValue;
        public TValue MinValue => minValue;

        private readonly TValue maxValue;
        public TValue MaxValue => maxValue;

        protected ScalarSetting(string path, SettingScope scope, TValue defaultValue, TValue minValue, TValue maxValue, SettingConverter<TValue> converter)
            : base(path, scope, defaultValue, converter)
        {
            // Equal bounds are allowed, giving a setting with one valid value; min 5 with max 3
            // throws.
            if (minValue.IsGreaterThan(maxValue) || maxValue.IsLessThan(minValue))
            {
                throw new ArgumentException("minValue must be less than or equal to maxValue");
            }

            this.minValue = minValue;
            this.maxValue = maxValue;
        }

        protected ScalarSetting(string path, SettingScope scope, Lazy<object?> defaultValueLazy, TValue minValue, TValue maxValue, SettingConverter<TValue> converter)
            : base(path, scope, defaultValueLazy, converter)
        {
            if (minValue.IsGreaterThan(maxValue) || maxValue.IsLessThan(minValue))
            {
                throw new ArgumentException("minValue must be less than or equal to maxValue");
            }

            this.minValue = minValue;
            this.maxValue = maxValue;
        }

        protected override bool OnValidateValueT(TValue potentialValue)
        {
            // Both ends are inclusive: with min 0 and max 10, values 0 and 10 pass while -1 and 11
            // are rejected.
            if (potentialValue.IsLessThan(minValue))
            {
                return false;
            }

            if (potentialValue.IsGreaterThan(maxValue))
            {
                return false;
            }

            return true;
        }
    }
}
