using Microsoft.Win32;

namespace PaintDotNet.SystemLayer;

/// <summary>
/// String settings kept in the registry under the program's own key of a hive
/// (Software\&lt;product&gt;); <see cref="CurrentUser"/> is the current user's.
/// </summary>
internal sealed class RegistrySettings
{
    private readonly RegistryKey hive;

    private RegistrySettings(RegistryKey hive)
    {
        this.hive = hive;
    }

    public static RegistrySettings CurrentUser { get; } = new(Registry.CurrentUser);

    private static string KeyPath => @"Software\" + PdnInfo.BareProductName;

    /// <summary>The value stored under name, or defaultValue when there is none.</summary>
    public string? GetString(string name, string? defaultValue)
    {
        using RegistryKey? key = this.hive.OpenSubKey(KeyPath, writable: false);
        return key?.GetValue(name, defaultValue) is string value ? value : defaultValue;
    }

    public void SetString(string name, string value)
    {
        using RegistryKey key = this.hive.CreateSubKey(KeyPath, writable: true);
        key.SetValue(name, value, RegistryValueKind.String);
    }
}
