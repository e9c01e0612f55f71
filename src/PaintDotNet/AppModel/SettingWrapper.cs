using PaintDotNet.Data;
using PaintDotNet.ComponentModel;
using PaintDotNet.Settings;

namespace PaintDotNet.AppModel
{
    /// <summary>
    /// Wrapper around the settings system so that plugins can use it.
    /// </summary>
    internal class SettingWrapper<TValue>
        : SettingWrapper
        , ISetting<TValue>
    {
        private readonly Setting<TValue> setting;
        private readonly bool forceReadOnly;

        public TValue DefaultValue => this.setting.DefaultValue;

        /// <summary>
        /// Reads and writes go straight to the wrapped setting. forceReadOnly is handed to the
        /// base, and writes are refused when it is set.
        /// </summary>
        public TValue Value
        {
            get => this.setting.Value;
            set
            {
                if (this.forceReadOnly)
                {
                    throw new ReadOnlyException($"The setting '{this.setting.Path}' is read-only");
                }

                this.setting.Value = value;
            }
        }

        internal SettingWrapper(Setting<TValue> setting, bool forceReadOnly)
            : base(setting, forceReadOnly)
        {
            this.setting = setting;
            this.forceReadOnly = forceReadOnly;
        }
    }
}
