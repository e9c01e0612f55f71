/*
 * Defines a setting whose value is a CultureInfo, read and written through the culture converter;
 * a clone copies path, scope and default.
 */
using System.Globalization;

namespace PaintDotNet.Settings
{
    internal sealed class CultureInfoSetting
        : Setting<CultureInfo>
    {
        public CultureInfoSetting(string path, SettingScope scope, CultureInfo defaultValue)
            : base(path, scope, defaultValue, Converters.CultureInfoSettingConverter.Instance)
        {
        }

        protected override Setting OnClone()
        {
            return new CultureInfoSetting(Path, Scope, DefaultValue);
        }
    }
}
