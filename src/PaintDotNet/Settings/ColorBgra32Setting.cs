/*
 * Defines a setting that holds a 32-bit BGRA color and converts it through the color converter; a
 * clone copies path, scope and default.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Settings
{
    internal sealed class ColorBgra32Setting
        : Setting<ColorBgra32>
    {
        public ColorBgra32Setting(string path, SettingScope scope, ColorBgra32 defaultValue)
            : base(path, scope, defaultValue, Converters.ColorBgra32SettingConverter.Instance)
        {
        }

        protected override Setting OnClone()
        {
            return new ColorBgra32Setting(Path, Scope, DefaultValue);
        }
    }
}
