using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// A set of settings kept in one storage, found by path (paths compare without regard to
    /// case).
    /// </summary>
    internal abstract class SettingsContainer
    {
        private readonly SettingsStorageHandler storageHandler;
        private readonly Dictionary<string, Setting> settings;

        protected SettingsContainer(SettingsStorageHandler storageHandler)
        {
            ArgumentNullException.ThrowIfNull(storageHandler);

            this.storageHandler = storageHandler;
            this.settings = new Dictionary<string, Setting>(SettingPath.PathEqualityComparer);
        }

        public SettingsStorageHandler StorageHandler => this.storageHandler;

        public IEnumerable<Setting> Settings => this.settings.Values;

        /// <summary>
        /// An unknown path throws KeyNotFoundException.
        /// </summary>
        public Setting this[string path]
        {
            get
            {
                if (this.settings.TryGetValue(path, out Setting? setting))
                {
                    return setting;
                }

                throw new KeyNotFoundException(path);
            }
        }

        public bool TryFindSetting(string path, [NotNullWhen(true)] out Setting? setting)
        {
            ArgumentNullException.ThrowIfNull(path);
            return this.settings.TryGetValue(path, out setting);
        }

        /// <summary>
        /// Binds a setting to this container's storage; two settings with one path throw
        /// ArgumentException.
        /// </summary>
        protected void RegisterSetting(Setting setting)
        {
            ArgumentNullException.ThrowIfNull(setting);

            if (!this.settings.TryAdd(setting.Path, setting))
            {
                throw new ArgumentException($"There is already a setting at '{setting.Path}'", nameof(setting));
            }

            setting.Attach(this);
        }
    }
}
