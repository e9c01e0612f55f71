/*
 * A settings storage handler that stores nothing: reads never find a value, writes always fail and
 * system-wide values are reported as unavailable. Its one shared instance is reached through
 * Instance.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Settings;

internal sealed class NullStorageHandler
    : SettingsStorageHandler
{
    /// <summary>
    /// The constructor is private, so Instance is the only way to get this handler.
    /// </summary>
    private NullStorageHandler()
    {
    }

    public static NullStorageHandler Instance
    {
        get
        {
            return instance;
        }
    }

    private static readonly NullStorageHandler instance = new();

    protected override bool OnTryGet(SettingsHive hive, string name, [NotNullWhen(true)] out string? value)
    {
        value = null;
        return false;
    }

    protected override bool OnQueryCanSetSystemWideValue()
    {
        return false;
    }

    protected override bool OnTrySet(SettingsHive hive, string name, string? value)
    {
        return false;
    }
}
