/*
 * Defines a DateTime setting whose minimum and maximum are handed to the scalar base together with
 * the DateTime converter.
 */
using System;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Settings
{
    internal sealed class DateTimeSetting
        : ScalarSetting<DateTime>
    {
        /// <summary>
        /// Uses the full DateTime range as the bounds, so any date passes the bounds check.
        /// </summary>
        public DateTimeSetting(string path, SettingScope scope, DateTime defaultValue)
            : this(path, scope, defaultValue, DateTime.MinValue, DateTime.MaxValue)
        {
        }

        /// <summary>
        /// The bounds reach the base class here and return through MinValue and MaxValue when the
        /// setting is cloned.
        /// </summary>
        public DateTimeSetting(string path, SettingScope scope, DateTime defaultValue, DateTime minValue, DateTime maxValue)
            : base(path, scope, defaultValue, minValue, maxValue, Converters.DateTimeSettingConverter.Instance)
        {
            Validate
                .Begin()
                .IsValueInRange(defaultValue, DateTime.MinValue, DateTime.MaxValue, nameof(defaultValue))
                .IsValueInRange(minValue, DateTime.MinValue, DateTime.MaxValue, nameof(minValue))
                .IsValueInRange(maxValue, DateTime.MinValue, DateTime.MaxValue, nameof(maxValue))
                .Check();
        }

        protected override Setting OnClone()
        {
            return new DateTimeSetting(Path, Scope, DefaultValue, MinValue, MaxValue);
        }

        /// <summary>
        /// An out-of-range candidate is rejected before the base class runs its own checks; only a
        /// value that passes both is valid.
        /// </summary>
        protected override bool OnValidateValueT(DateTime potentialValue)
        {
            if (potentialValue < DateTime.MinValue || potentialValue > DateTime.MaxValue)
            {
                return false;
            }

            return base.OnValidateValueT(potentialValue);
        }
    }
}
