/*
 * Settings object with a single Tools section, registered during construction before EndInit
 * completes initialization. Null exposes a shared Tools section backed by NullStorageHandler. Its
 * Path identifies tool-setting paths that ConvertToolsPathToToolDefaultsPath rewrites to the
 * ToolDefaults section.
 */
using Newtonsoft.Json;
using PaintDotNet.Serialization;
using PaintDotNet.Settings.App;
using System.IO;

namespace PaintDotNet.Settings.App;

internal sealed class ToolSettings : SettingsBase
{
    private static ToolSettings? nullInstance;

    public readonly AppSettings.ToolsSection Tools;

    public static AppSettings.ToolsSection Null
    {
        get
        {
            // Built on first access and reused afterwards.
            if (nullInstance is null)
            {
                nullInstance = new ToolSettings(NullStorageHandler.Instance);
            }

            return nullInstance.Tools;
        }
    }

    public ToolSettings(SettingsStorageHandler storageHandler)
        : base(storageHandler)
    {
        Tools = RegisterSectionDuringCtor(new AppSettings.ToolsSection("Tools"));

        EndInit();
    }

    public static string ConvertToolsPathToToolDefaultsPath(string settingPath)
    {
        string[] components = SettingPath.GetPathComponents(settingPath);
        // Only a path whose first component is the Tools section's path is redirected to
        // ToolDefaults; any other path is recombined unchanged.
        if (components[0] == ToolSettings.Null.Path)
        {
            components[0] = AppSettings.Instance.ToolDefaults.Path;
        }

        return SettingPath.CombinePathComponents(components);
    }
}
