/*
 * Defines a setting over any enum type TEnum through the enum converter, with a default given
 * directly or lazily.
 */
using System;

namespace PaintDotNet.Settings
{
    internal sealed class EnumSetting<TEnum>
        : Setting<TEnum>
        where TEnum : Enum
    {
        public EnumSetting(string path, SettingScope scope, TEnum defaultValue)
            : base(path, scope, defaultValue, Converters.EnumSettingConverter.Instance)
        {
        }

        public EnumSetting(string path, SettingScope scope, Lazy<object?> defaultValueLazy)
            : base(path, scope, defaultValueLazy, Converters.EnumSettingConverter.Instance)
        {
        }

        /// <summary>
        /// When the original has a lazy default, the clone receives the same Lazy, so both resolve
        /// it in the same way rather than the clone holding a fixed copy.
        /// </summary>
        protected override Setting OnClone()
        {
            if (!IsDefaultValueLazy)
            {
                return new EnumSetting<TEnum>(Path, Scope, DefaultValue);
            }
            else
            {
                return new EnumSetting<TEnum>(Path, Scope, DefaultValueLazy);
            }
        }
    }
}
