using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;

namespace PaintDotNet;

internal sealed partial class Program
{
    /// <summary>
    /// Reads the settings from the program's settings files, and looks strings up in the language
    /// the settings name.
    /// </summary>
    static partial void InitializeSettings()
    {
        if (!AppSettings.IsInitialized)
        {
            AppSettings.Initialize(FileStorageHandler.CreateForProgram());
        }

        if (!Updates.UpdatesService.IsInitialized)
        {
            Updates.UpdatesService.Initialize(AppSettings.Instance.Updates);
        }

        PdnResources.Culture = AppSettings.Instance.UI.Language.Value;
    }
}
