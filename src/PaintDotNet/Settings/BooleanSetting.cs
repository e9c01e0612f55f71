/*
 * Defines a bool setting stored through the boolean converter, whose default is given either
 * directly or as a Lazy object resolved later.
 */
using System;

namespace PaintDotNet.Settings
{
    internal sealed class BooleanSetting
        : Setting<bool>
    {
        public BooleanSetting(string path, SettingScope scope, bool defaultValue)
            : base(path, scope, defaultValue, Converters.BooleanSettingConverter.Instance)
        {
        }

        internal BooleanSetting(string path, SettingScope scope, Lazy<object?> defaultValueLazy)
            : base(path, scope, defaultValueLazy, Converters.BooleanSettingConverter.Instance)
        {
        }

        /// <summary>
        /// A clone keeps the same form of default as the original: a lazy default is handed on as
        /// the Lazy itself rather than as its resolved value.
        /// </summary>
        protected override Setting OnClone()
        {
            if (!this.IsDefaultValueLazy)
            {
                return new BooleanSetting(Path, Scope, DefaultValue);
            }
            else
            {
                return new BooleanSetting(Path, Scope, DefaultValueLazy);
            }
        }
    }
}
