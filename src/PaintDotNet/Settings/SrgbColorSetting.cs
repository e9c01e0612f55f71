/*
 * A setting that stores an SrgbColor and converts it with SrgbColorSettingConverter; its clone is
 * rebuilt from path, scope and default value.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Settings.Converters;

namespace PaintDotNet.Settings
{
    internal sealed class SrgbColorSetting
        : Setting<SrgbColor>
    {
        public SrgbColorSetting(string path, SettingScope scope, SrgbColor defaultValue)
            : base(path, scope, defaultValue, SrgbColorSettingConverter.Instance)
        {
        }

        protected override Setting OnClone()
        {
            return new SrgbColorSetting(Path, Scope, DefaultValue);
        }
    }
}
