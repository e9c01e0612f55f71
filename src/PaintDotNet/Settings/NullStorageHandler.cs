/*
 * Storage handler that keeps nothing: reads always miss, writes always fail, and system-wide
 * values can't be set, so one shared stateless instance serves every caller.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Settings
{
    internal sealed class NullStorageHandler
        : SettingsStorageHandler
    {
        private static readonly NullStorageHandler instance = new NullStorageHandler();

        public static NullStorageHandler Instance => instance;

        private NullStorageHandler()
        {
        }

        protected override bool OnTryGet(SettingsHive hive, string name, [NotNullWhen(true)] out string? value)
        {
            // Null is allowed here because false is returned, per the NotNullWhen(true) contract.
            value = null;
            return false;
        }

        protected override bool OnQueryCanSetSystemWideValue() => false;

        protected override bool OnTrySet(SettingsHive hive, string name, string? value) => false;
    }
}
