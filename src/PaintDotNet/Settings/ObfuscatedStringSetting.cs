using PaintDotNet.Settings.Converters;

namespace PaintDotNet.Settings
{
    internal sealed class ObfuscatedStringSetting
        : Setting<string>
    {
        public bool AllowEmptyOrWhiteSpace { get; }

        public ObfuscatedStringSetting(
            string path,
            SettingScope scope,
            string defaultValue,
            bool allowEmptyOrWhiteSpace = true)
            : base(path, scope, defaultValue, ObfuscatedStringSettingConverter.Instance)
        {
            this.AllowEmptyOrWhiteSpace = allowEmptyOrWhiteSpace;
        }

        protected override bool OnValidateValueT(string potentialValue)
        {
            // With AllowEmptyOrWhiteSpace false, null, "" and "  " are rejected here before the
            // base validation runs; otherwise every value goes straight to the base check.
            if (!AllowEmptyOrWhiteSpace && string.IsNullOrWhiteSpace(potentialValue))
            {
                return false;
            }

            return base.OnValidateValueT(potentialValue);
        }

        protected override Setting OnClone() => new ObfuscatedStringSetting(Path, Scope, DefaultValue, this.AllowEmptyOrWhiteSpace);
    }
}
