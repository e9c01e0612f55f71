using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// Where setting values are kept, as text, in a current-user hive and a system-wide hive (on
    /// Windows, the registry). Names are setting paths.
    /// </summary>
    internal abstract class SettingsStorageHandler
    {
        protected SettingsStorageHandler()
        {
        }

        public bool TryGet(SettingsHive hive, string name, [NotNullWhen(true)] out string? value)
        {
            ArgumentNullException.ThrowIfNull(name);
            return OnTryGet(hive, name, out value);
        }

        /// <summary>
        /// A null value removes the stored value. Returns false when the value could not be kept.
        /// </summary>
        public bool TrySet(SettingsHive hive, string name, string? value)
        {
            ArgumentNullException.ThrowIfNull(name);

            if (hive == SettingsHive.SystemWide && !QueryCanSetSystemWideValue())
            {
                return false;
            }

            return OnTrySet(hive, name, value);
        }

        /// <summary>
        /// Whether system-wide values can be written (usually only with administrator rights).
        /// </summary>
        public bool QueryCanSetSystemWideValue() => OnQueryCanSetSystemWideValue();

        protected abstract bool OnTryGet(SettingsHive hive, string name, [NotNullWhen(true)] out string? value);

        protected abstract bool OnTrySet(SettingsHive hive, string name, string? value);

        protected abstract bool OnQueryCanSetSystemWideValue();
    }
}
