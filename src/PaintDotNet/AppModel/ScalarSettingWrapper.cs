/*
 * Extends the plugin-facing setting wrapper with the minimum and maximum of a scalar setting, read
 * directly from the wrapped setting; value access and read-only handling come from the base
 * wrapper.
 */
using PaintDotNet.Data;
using System;
using PaintDotNet.Settings;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.AppModel
{
    internal class ScalarSettingWrapper<TValue>
        : SettingWrapper<TValue>
        , IScalarAppSetting<TValue>
        where TValue : struct, IComparable<TValue>
    {
        private readonly ScalarSetting<TValue> setting;

        public TValue MinValue => this.setting.MinValue;
        
        public TValue MaxValue => this.setting.MaxValue;

        public ScalarSettingWrapper(ScalarSetting<TValue> setting, bool forceReadOnly = true)
            : base(setting, forceReadOnly)
        {
            this.setting = setting;
        }
    }
}
