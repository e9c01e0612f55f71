/*
 * Defines a double setting limited to finite numbers, with optional minimum and maximum bounds
 * that default to the full double range.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Settings
{
    internal sealed class DoubleSetting
        : ScalarSetting<double>
    {
        public DoubleSetting(
            string path,
            SettingScope scope,
            double defaultValue,
            double minValue = double.MinValue,
            double maxValue = double.MaxValue)
            : base(path, scope, defaultValue, minValue, maxValue, Converters.DoubleSettingConverter.Instance)
        {
            // NaN and positive or negative infinity are refused for the default and for both
            // bounds.
            Validate
                .Begin()
                .IsFinite(defaultValue, nameof(defaultValue))
                .IsFinite(minValue, nameof(minValue))
                .IsFinite(maxValue, nameof(maxValue))
                .Check();
        }

        protected override Setting OnClone()
        {
            return new DoubleSetting(Path, Scope, DefaultValue, MinValue, MaxValue);
        }

        /// <summary>
        /// A candidate such as NaN or infinity fails here before the base checks run; a finite
        /// value goes on to the base class.
        /// </summary>
        protected override bool OnValidateValueT(double potentialValue)
        {
            if (!double.IsFinite(potentialValue))
            {
                return false;
            }

            return base.OnValidateValueT(potentialValue);
        }
    }
}
