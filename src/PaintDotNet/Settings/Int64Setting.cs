/*
 * Defines a long setting whose minimum and maximum bounds are required and handed to the scalar
 * base with the long converter; a clone copies all five constructor values.
 */
namespace PaintDotNet.Settings
{
    internal sealed class Int64Setting
       : ScalarSetting<long>
    {
        public Int64Setting(string path, SettingScope scope, long defaultValue, long minValue, long maxValue)
            : base(path, scope, defaultValue, minValue, maxValue, Converters.Int64SettingConverter.Instance)
        {
        }

        protected override Setting OnClone()
        {
            return new Int64Setting(Path, Scope, DefaultValue, MinValue, MaxValue);
        }
    }
}
