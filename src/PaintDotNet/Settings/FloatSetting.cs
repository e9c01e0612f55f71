/*
 * Defines a float setting limited to finite numbers, with optional minimum and maximum bounds that
 * default to the full float range.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Settings
{
    internal sealed class FloatSetting
        : ScalarSetting<float>
    {
        public FloatSetting(
            string path,
            SettingScope scope,
            float defaultValue,
            float minValue = float.MinValue,
            float maxValue = float.MaxValue)
            : base(path, scope, defaultValue, minValue, maxValue, Converters.FloatSettingConverter.Instance)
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
            return new FloatSetting(Path, Scope, DefaultValue, MinValue, MaxValue);
        }

        /// <summary>
        /// A candidate such as NaN or infinity fails here before the base checks run; a finite
        /// value goes on to the base class.
        /// </summary>
        protected override bool OnValidateValueT(float potentialValue)
        {
            if (!float.IsFinite(potentialValue))
            {
                return false;
            }

            return base.OnValidateValueT(potentialValue);
        }
    }
}
