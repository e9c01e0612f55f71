/*
 * Maps a RegistryHive value to the full name of its root key, for example LocalMachine to
 * HKEY_LOCAL_MACHINE.
 */
namespace PaintDotNet.SetupActions
{
    internal static class RegistryHiveExtensions
    {
        public static string GetName(this Microsoft.Win32.RegistryHive hive)
        {
            switch (hive)
            {
                case Microsoft.Win32.RegistryHive.ClassesRoot:
                    return "HKEY_CLASSES_ROOT";

                case Microsoft.Win32.RegistryHive.CurrentConfig:
                    return "HKEY_CURRENT_CONFIG";

                case Microsoft.Win32.RegistryHive.CurrentUser:
                    return "HKEY_CURRENT_USER";

                case Microsoft.Win32.RegistryHive.LocalMachine:
                    return "HKEY_LOCAL_MACHINE";

                case Microsoft.Win32.RegistryHive.Users:
                    return "HKEY_USERS";
                default:
                    // Any other hive value, such as PerformanceData, or an undefined value throws
                    // an invalid-enum-argument exception.
                    throw ExceptionUtil.InvalidEnumArgumentException(hive, nameof(hive));
            }
        }
    }
}
