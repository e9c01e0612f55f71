/*
 * A string setting that can reject null, empty or whitespace-only values when built with
 * allowEmptyOrWhiteSpace set to false, leaving all other validation to the base class.
 */
namespace PaintDotNet.Settings
{
    internal sealed class StringSetting
        : Setting<string>
    {
        public bool AllowEmptyOrWhiteSpace { get; }

        public StringSetting(string path, SettingScope scope, string defaultValue, bool allowEmptyOrWhiteSpace = true)
            : base(path, scope, defaultValue, PaintDotNet.Settings.Converters.StringSettingConverter.Instance)
        {
            this.AllowEmptyOrWhiteSpace = allowEmptyOrWhiteSpace;
        }

        protected override Setting OnClone()
        {
            return new StringSetting(Path, Scope, DefaultValue, AllowEmptyOrWhiteSpace);
        }

        /// <summary>
        /// The flag check runs first, so with the flag false a value such as "  " fails here
        /// without reaching the base validation; otherwise the base decides.
        /// </summary>
        protected override bool OnValidateValueT(string potentialValue)
        {
            if (!AllowEmptyOrWhiteSpace && string.IsNullOrWhiteSpace(potentialValue))
            {
                return false;
            }

            return base.OnValidateValueT(potentialValue);
        }
    }
}
