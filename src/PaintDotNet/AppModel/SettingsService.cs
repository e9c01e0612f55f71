/*
 * Gives plugins read-only access to a fixed whitelist of paths in a settings container. Any other
 * path is reported as missing, even if the container holds it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.AppModel
{
    internal sealed class SettingsService
        : ISettingsService
        , IInternalImpl
    {
        private readonly SettingsContainer settings;
        private readonly HashSet<string> allowedSettings;

        public SettingsService(SettingsContainer settings, params string[] allowedSettings)
            : this(settings, (IEnumerable<string>)allowedSettings)
        {
        }

        public SettingsService(SettingsContainer settings, IEnumerable<string> allowedSettings)
        {
            ArgumentNullException.ThrowIfNull(settings);

            this.settings = settings;
            // Paths are matched with SettingPath.PathEqualityComparer, and duplicates in
            // allowedSettings collapse into one entry.
            this.allowedSettings = new HashSet<string>(allowedSettings, SettingPath.PathEqualityComparer);
        }

        public ISetting GetSetting(string path)
        {
            if (this.allowedSettings.Contains(path))
            {
                var setting = this.settings[path];
                // True is the forceReadOnly flag; the typed wrapper's Value setter throws when it
                // is set, so plugins can read but not change the setting.
                return SettingWrapper.CreateWrapper(setting, true);
            }
            else
            {
                throw new KeyNotFoundException(path);
            }
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
