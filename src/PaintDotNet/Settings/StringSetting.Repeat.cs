/*
 * Defines a string setting that can reject null, empty or whitespace-only values during
 * validation, then defers to the base class's checks.
 */
using PaintDotNet.Settings.Converters;

namespace PaintDotNet.Settings
{
    internal sealed class StringSetting : Setting<string>
    {
        /// <summary>
        /// Stays fixed after construction and is passed on to clones.
        /// </summary>
        public bool AllowEmptyOrWhiteSpace { get; }

        public StringSetting(
            string path,
            SettingScope scope,
            string defaultValue,
            bool allowEmptyOrWhiteSpace = true
            )
            : base(
                path,
                scope,
                defaultValue,
                StringSettingConverter.Instance)
        {
            this.AllowEmptyOrWhiteSpace = allowEmptyOrWhiteSpace;
        }

        protected override Setting OnClone()
        {
            return new StringSetting(this.Path, this.Scope, this.DefaultValue, this.AllowEmptyOrWhiteSpace);
        }

        protected override bool OnValidateValueT(string potentialValue)
        {
            // When this is false, null, "" and "   " all fail here; any other string still has to
            // pass the base validation.
            if (!this.AllowEmptyOrWhiteSpace && string.IsNullOrWhiteSpace(potentialValue))
            {
                return false;
            }

            return base.OnValidateValueT(potentialValue);
        }
    }
}
