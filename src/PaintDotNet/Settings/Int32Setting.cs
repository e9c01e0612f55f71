/*
 * Defines an int setting whose minimum and maximum bounds are required and passed to the scalar
 * base; its default is either a fixed int or a Lazy object resolved later.
 */
using System;

namespace PaintDotNet.Settings
{
    internal sealed class Int32Setting
        : ScalarSetting<int>
    {
        public Int32Setting(string path, SettingScope scope, int defaultValue, int minValue, int maxValue)
            : base(path, scope, defaultValue, minValue, maxValue, Converters.Int32SettingConverter.Instance)
        {
        }

        public Int32Setting(string path, SettingScope scope, Lazy<object?> defaultValueLazy, int minValue, int maxValue)
            : base(path, scope, defaultValueLazy, minValue, maxValue, Converters.Int32SettingConverter.Instance)
        {
        }

        /// <summary>
        /// Both clone paths carry over MinValue and MaxValue; only the form of the default differs,
        /// and a lazy default passes on as the Lazy itself.
        /// </summary>
        protected override Setting OnClone()
        {
            if (!IsDefaultValueLazy)
            {
                return new Int32Setting(Path, Scope, DefaultValue, MinValue, MaxValue);
            }
            else
            {
                return new Int32Setting(Path, Scope, DefaultValueLazy, MinValue, MaxValue);
            }
        }
    }
}
