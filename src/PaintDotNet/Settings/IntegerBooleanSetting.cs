/*
 * Defines a bool setting stored through the integer-boolean converter rather than the plain
 * boolean one; a clone copies path, scope and default.
 */
namespace PaintDotNet.Settings
{
    internal sealed class IntegerBooleanSetting
        : Setting<bool>
    {
        public IntegerBooleanSetting(string path, SettingScope scope, bool defaultValue)
            : base(path, scope, defaultValue, Converters.IntegerBooleanSettingConverter.Instance)
        {
        }

        protected override Setting OnClone()
        {
            return new IntegerBooleanSetting(Path, Scope, DefaultValue);
        }
    }
}
