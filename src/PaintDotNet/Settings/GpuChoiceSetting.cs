/*
 * Defines a setting that holds a GPU choice and stores it through the parsable-value converter,
 * with a default that is either fixed or supplied through a Lazy.
 */
using System;
using PaintDotNet.Gpu;

namespace PaintDotNet.Settings
{
    internal sealed class GpuChoiceSetting
        : Setting<GpuChoice>
    {
        public GpuChoiceSetting(string path, SettingScope scope, GpuChoice defaultValue)
            : base(path, scope, defaultValue, Converters.ParsableValueSettingConverter<GpuChoice>.Instance)
        {
        }

        public GpuChoiceSetting(string path, SettingScope scope, Lazy<object?> defaultValueLazy)
            : base(path, scope, defaultValueLazy, Converters.ParsableValueSettingConverter<GpuChoice>.Instance)
        {
        }

        /// <summary>
        /// Follows the constructor that was used: a lazy default is cloned as the same Lazy, and a
        /// fixed default as its value.
        /// </summary>
        protected override Setting OnClone()
        {
            if (IsDefaultValueLazy)
            {
                return new GpuChoiceSetting(Path, Scope, DefaultValueLazy);
            }
            else
            {
                return new GpuChoiceSetting(Path, Scope, DefaultValue);
            }
        }
    }
}
