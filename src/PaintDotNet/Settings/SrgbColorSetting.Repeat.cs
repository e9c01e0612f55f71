/*
 * Defines a setting whose value is an SrgbColor and pairs it with the shared
 * SrgbColorSettingConverter instance; a clone is built from the same path, scope and default
 * value.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Settings.Converters;

namespace PaintDotNet.Settings
{
    internal sealed class SrgbColorSetting : Setting<PaintDotNet.Imaging.SrgbColor>
    {
        public SrgbColorSetting(string path, SettingScope scope, SrgbColor defaultValue)
            : base(path, scope, defaultValue, SrgbColorSettingConverter.Instance)
        {
        }

        protected override Setting OnClone()
        {
            return new SrgbColorSetting(this.Path, this.Scope, this.DefaultValue);
        }
    }
}
